using System;

using Microsoft.AspNetCore.Http;

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public class RequestUser
    {
        public Guid Id { get; set; }

        public Guid ApplicationId { get; set; }
    }

    /// <summary>
    /// Reads the calling user and the target application from a request
    /// </summary>
    public interface IHttpRequestHelper
    {
        RequestUser GetRequestUser(HttpRequest request);

        Guid? GetApplicationId(HttpRequest request);
    }
}
