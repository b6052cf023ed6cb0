// Stand-in for the sign-in service: the caller is taken unchecked from the headers X-User-Id and X-Application-Id.
using System;

using Microsoft.AspNetCore.Http;

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public class HttpRequestHelper : IHttpRequestHelper
    {
        public RequestUser GetRequestUser(HttpRequest request)
        {
            if (Guid.TryParse(request.Headers["X-User-Id"], out var id)
                && Guid.TryParse(request.Headers["X-Application-Id"], out var applicationId))
            {
                return new RequestUser { Id = id, ApplicationId = applicationId };
            }

            return null;
        }

        public Guid? GetApplicationId(HttpRequest request)
        {
            return Guid.TryParse(request.Query["appId"], out var appId) ? appId : null;
        }
    }
}
