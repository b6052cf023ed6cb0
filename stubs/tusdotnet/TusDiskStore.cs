// Stand-in for the tusdotnet package, which NuGet does not serve here; only the members that the controller calls.
// A finished upload is <id> (its bytes) and <id>.metadata (its Upload-Metadata: comma-separated "key base64value").
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace tusdotnet.Stores
{
    public class TusDiskStore
    {
        private readonly string _directoryPath;

        /// <summary>
        /// This stub ignores deletePartialFilesOnConcat, while tusdotnet's store keeps it to decide
        /// whether partial uploads are deleted after a concatenation.
        /// </summary>
        public TusDiskStore(string directoryPath, bool deletePartialFilesOnConcat)
        {
            _directoryPath = directoryPath;
        }

        public Task<TusDiskFile> GetFileAsync(string fileId, CancellationToken cancellationToken)
        {
            var path = Path.Combine(_directoryPath, fileId);

            return Task.FromResult(File.Exists(path) ? new TusDiskFile { FilePath = path } : null);
        }

        public Task DeleteFileAsync(string fileId, CancellationToken cancellationToken)
        {
            var path = Path.Combine(_directoryPath, fileId);
            File.Delete(path);
            File.Delete(path + ".metadata");

            return Task.CompletedTask;
        }
    }

    public class TusDiskFile
    {
        public string FilePath { get; set; }

        public Task<Stream> GetContentAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<Stream>(File.OpenRead(FilePath));
        }

        public async Task<Dictionary<string, Metadata>> GetMetadataAsync(CancellationToken cancellationToken)
        {
            var result = new Dictionary<string, Metadata>();

            if (File.Exists(FilePath + ".metadata"))
            {
                foreach (var pair in (await File.ReadAllTextAsync(FilePath + ".metadata", cancellationToken)).Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = pair.Trim().Split(' ');
                    result[parts[0]] = new Metadata { Value = Convert.FromBase64String(parts.Length > 1 ? parts[1] : "") };
                }
            }

            return result;
        }
    }

    public class Metadata
    {
        public byte[] Value { get; set; }

        public string GetString(Encoding encoding)
        {
            return encoding.GetString(Value);
        }
    }
}
