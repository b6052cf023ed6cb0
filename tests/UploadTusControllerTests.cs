/*
 * Integration tests that start the whole service in memory and stage a finished tus upload on
 * disk. Each test posts the upload's id to one of three upload routes and checks that the saved
 * copy under storage holds the staged bytes. Those bytes are the file name itself, so reading a
 * saved file back shows which upload landed where. The error cases check the message keys, that a
 * rejected upload stays on disk, and that a request without the caller headers gets 401.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace GALREVAN.FileManagementService.FileUploadTusApis.Tests
{
    public class UploadTusControllerTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly WebApplicationFactory<Program> _factory;

        public UploadTusControllerTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        // Stages a finished tus upload whose bytes are its file name
        private static string Stage(string fileName)
        {
            // Each call uses a fresh GUID, so staged uploads from different tests get different
            // names in the shared files folder.
            var id = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory("files");
            File.WriteAllText("files/" + id, fileName);
            // The metadata line is the key filename, a space, then the base64 of the name, the
            // format that the stub's GetMetadataAsync splits apart.
            File.WriteAllText("files/" + id + ".metadata", "filename " + Convert.ToBase64String(Encoding.UTF8.GetBytes(fileName)));
            return id;
        }

        // JSON to the image call, a form to the others; answers the data or the message
        private async Task<JsonElement> Post(string url, string body, HttpStatusCode status)
        {
            var client = _factory.CreateClient();
            client.DefaultRequestHeaders.Add("X-User-Id", Guid.NewGuid().ToString());
            client.DefaultRequestHeaders.Add("X-Application-Id", Guid.NewGuid().ToString());
            // The image route gets a JSON body with tusFileId; the other routes get a form body
            // such as TusFileId=<id>.
            var response = await client.PostAsync(url, url.EndsWith("image") ? JsonContent.Create(new { tusFileId = body })
                : new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded"));
            Assert.Equal(status, response.StatusCode);
            // A 200 body is read from data and any other status from message, following the
            // ResponseObject envelope in camel case.
            return (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty(status == HttpStatusCode.OK ? "data" : "message");
        }

        private static string Saved(JsonElement file)
        {
            // The URL starts with /storage/, so trimming the slash leaves a path relative to the
            // working directory, which is where FileService wrote the file.
            return File.ReadAllText(file.GetProperty("url").GetString().TrimStart('/'));
        }

        [Fact]
        public async Task ImageCallSavesImageAndRemovesUpload()
        {
            var id = Stage("photo.PNG");
            Assert.Equal("photo.PNG", Saved(await Post("v1/upload-tus/image", id, HttpStatusCode.OK)));
            Assert.False(File.Exists("files/" + id));
        }

        [Fact]
        public async Task SingleCallSavesFile()
        {
            Assert.Equal("notes.txt", Saved(await Post("v1/upload-tus", "TusFileId=" + Stage("notes.txt"), HttpStatusCode.OK)));
        }

        [Fact]
        public async Task MultipleCallSavesEachFile()
        {
            var data = await Post("v1/upload-tus/multiple", "TusFileIds=" + Stage("a.txt") + "&TusFileIds=" + Stage("b.txt"), HttpStatusCode.OK);
            Assert.Equal("a.txt", Saved(data[0]));
            Assert.Equal("b.txt", Saved(data[1]));
        }

        [Fact]
        public async Task ErrorPaths()
        {
            var id = Stage("notes.txt");
            Assert.Equal("UploadFileMustBeImage", (await Post("v1/upload-tus/image", id, HttpStatusCode.BadRequest)).GetString());
            Assert.True(File.Exists("files/" + id));
            // An id with no staged upload fails with FileIsRequired, the same key the validator
            // uses for an empty upload.
            Assert.Equal("FileIsRequired", (await Post("v1/upload-tus", "TusFileId=unknown", HttpStatusCode.BadRequest)).GetString());
            Assert.Equal(HttpStatusCode.Unauthorized, (await _factory.CreateClient().PostAsync("v1/upload-tus", null)).StatusCode);
        }
    }
}
