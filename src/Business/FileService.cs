/*
 * Storage services for uploads. FileService writes an upload's bytes under the storage folder and
 * records the relative path on the entity. FileValidator rejects a missing or empty upload with an
 * ArgumentException. FileUrlGenerator turns the recorded path into a web path, so it needs Path to
 * have been set by UploadAsync first.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;

using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.FileManagementService.Entities;

namespace GALREVAN.FileManagementService.Business
{
    /// <summary>
    /// Saves uploaded files to file storage
    /// </summary>
    public interface IFileService
    {
        Task<FileEntity> UploadAsync(Guid applicationId, FileEntity file, IFormFile content, RequestUser user);
    }

    public class FileService : IFileService
    {
        public async Task<FileEntity> UploadAsync(Guid applicationId, FileEntity file, IFormFile content, RequestUser user)
        {
            // The stored name is the entity id plus the original extension, inside a folder per
            // application. For example, photo.PNG under application A becomes A/<id>.PNG, with a
            // backslash on Windows.
            file.Path = Path.Combine(applicationId.ToString(), file.Id + Path.GetExtension(file.FileName));

            var fullPath = Path.Combine("storage", file.Path);

            // Creates the application folder if it is absent; File.Create then replaces any file
            // already at that path.
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));

            using var stream = File.Create(fullPath);
            await content.CopyToAsync(stream);

            return file;
        }
    }

    /// <summary>
    /// Validates uploaded files
    /// </summary>
    public interface IFileValidator
    {
        Task ValidFile(IFormFile file);
    }

    public class FileValidator : IFileValidator
    {
        public Task ValidFile(IFormFile file)
        {
            if (file == null || file.Length == 0)
            {
                // The message is a key rather than prose; the controller base sends it back as the
                // 400 body's Message.
                throw new ArgumentException("FileIsRequired");
            }

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Generates the URL of a saved file
    /// </summary>
    public interface IFileUrlGenerator
    {
        string GenerateUrl(FileEntity file);
    }

    public class FileUrlGenerator : IFileUrlGenerator
    {
        public string GenerateUrl(FileEntity file)
        {
            // Backslashes from Windows paths become slashes, so the URL has the same shape on
            // every platform.
            return "/storage/" + file.Path.Replace('\\', '/');
        }
    }
}
