/*
 * Shared plumbing for file upload controllers. ExecuteFunction reads the caller from the request,
 * runs the action's work with that caller and the optional application id, and wraps the result in
 * a ResponseObject. An ArgumentException from that work becomes a 400 that carries its message.
 * ConvertFileMetadataToResult maps a saved FileEntity to the response model and asks the URL
 * generator for a link only when told to.
 */
using System;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.FileManagementService.Apis.Models;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Business.Permissions;
using GALREVAN.FileManagementService.Entities;

namespace GALREVAN.FileManagementService.BaseApis.Controllers
{
    /// <summary>
    /// Base controller of the file APIs
    /// </summary>
    public abstract class FileApiControllerBase : ControllerBase
    {
        protected readonly IFileUrlGenerator _fileUrlGenerator;
        protected readonly IHttpRequestHelper _httpRequestHelper;
        protected readonly ILogger<FileApiControllerBase> _logger;

        public FileApiControllerBase(IFileUrlGenerator fileUrlGenerator, IPermissionValidatorResolver permissionValidatorResolver,
                                     IHttpRequestHelper httpRequestHelper, ILogger<FileApiControllerBase> logger)
        {
            _fileUrlGenerator = fileUrlGenerator;
            _httpRequestHelper = httpRequestHelper;
            _logger = logger;
        }

        /// <summary>
        /// Run the function for the calling user and answer with its result
        /// </summary>
        protected async Task<IActionResult> ExecuteFunction<T>(Func<RequestUser, Guid?, Task<T>> function)
        {
            // A null user ends the call here with 401, so the function never runs with a null
            // caller.
            var user = _httpRequestHelper.GetRequestUser(Request);

            if (user == null)
            {
                return Unauthorized();
            }

            try
            {
                // The application id comes from the appId query value and is null when that value
                // is missing or is not a GUID, so the function must handle null itself.
                return Ok(new ResponseObject<T> { Data = await function(user, _httpRequestHelper.GetApplicationId(Request)) });
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught, and its message becomes the body's Message,
                // for example FileIsRequired from the validator; any other exception propagates
                // out of this method.
                _logger.LogWarning(ex, ex.Message);

                return BadRequest(new ResponseObject<T> { Message = ex.Message });
            }
        }

        /// <summary>
        /// Convert a file entity to the response model
        /// </summary>
        protected Task<FileResponseModel> ConvertFileMetadataToResult(FileEntity file, RequestUser user, bool includeUrl)
        {
            // Nothing here awaits anything; the result comes back as an already completed task,
            // and Url is null when includeUrl is false.
            return Task.FromResult(new FileResponseModel
            {
                Id = file.Id,
                FileName = file.FileName,
                FileType = file.FileType,
                Url = includeUrl ? _fileUrlGenerator.GenerateUrl(file) : null
            });
        }
    }
}
