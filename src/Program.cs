/*
 * Registers controllers, API versioning and each file and request service as a single shared
 * instance, then maps controller routes and starts listening.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Business.Permissions;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers();
builder.Services.AddApiVersioning();
builder.Services.AddSingleton<IFileService, FileService>();
builder.Services.AddSingleton<IFileValidator, FileValidator>();
builder.Services.AddSingleton<IFileUrlGenerator, FileUrlGenerator>();
builder.Services.AddSingleton<IPermissionValidatorResolver, PermissionValidatorResolver>();
// This helper reads the caller from the X-User-Id and X-Application-Id headers, so API calls must
// send both.
builder.Services.AddSingleton<IHttpRequestHelper, HttpRequestHelper>();

var app = builder.Build();

app.MapControllers();

app.Run();
