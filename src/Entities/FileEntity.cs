/*
 * Metadata of one stored file. Path is relative to the storage folder and is filled in by
 * FileService.UploadAsync.
 */
using System;

using GALREVAN.FileManagementService.Models;

namespace GALREVAN.FileManagementService.Entities
{
    public class FileEntity
    {
        public Guid Id { get; set; }

        public Guid ApplicationId { get; set; }

        public string FileName { get; set; }

        public FileTypeEnum FileType { get; set; }

        public string Path { get; set; }

        public Guid CreatedBy { get; set; }
    }
}
