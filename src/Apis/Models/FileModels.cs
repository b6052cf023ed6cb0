/*
 * Request and response shapes for the file APIs. The request models carry the ids of one or many
 * finished tus uploads, and the response model describes one saved file and its optional link.
 */
using System;
using System.Collections.Generic;

using GALREVAN.FileManagementService.Models;

namespace GALREVAN.FileManagementService.Apis.Models
{
    public class UploadFileTusSimpleRequestModel
    {
        public string TusFileId { get; set; }
    }

    public class UploadFilesTusSimpleRequestModel
    {
        public List<string> TusFileIds { get; set; } = new List<string>();
    }

    public class FileResponseModel
    {
        public Guid Id { get; set; }

        public string FileName { get; set; }

        public FileTypeEnum FileType { get; set; }

        public string Url { get; set; }
    }
}
