/*
 * Helpers that classify a file by its extension and build a new FileEntity for an upload, with a
 * fresh id and the uploading user recorded as its creator.
 */
using System;
using System.IO;
using System.Linq;

using Microsoft.AspNetCore.Http;

using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;

namespace GALREVAN.FileManagementService.Common
{
    public static class FileUtils
    {
        private static readonly string[] _imageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" };

        public static FileTypeEnum GetFileType(string fileName)
        {
            // The comparison ignores case, so photo.PNG gives .png and counts as Image; a name
            // without an extension gives an empty string and counts as Other.
            return _imageExtensions.Contains(Path.GetExtension(fileName).ToLowerInvariant()) ? FileTypeEnum.Image : FileTypeEnum.Other;
        }

        /// <summary>
        /// Path is left unset here; FileService.UploadAsync fills it in when the bytes are written.
        /// </summary>
        public static FileEntity ConvertIFormFileToFileEntity(this IFormFile file, Guid applicationId, RequestUser user)
        {
            return new FileEntity
            {
                Id = Guid.NewGuid(),
                ApplicationId = applicationId,
                FileName = file.FileName,
                FileType = GetFileType(file.FileName),
                CreatedBy = user.Id
            };
        }
    }
}
