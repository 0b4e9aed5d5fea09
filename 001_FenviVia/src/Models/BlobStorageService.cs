using System.Threading.Tasks;
using FenviVia.Entities;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace FenviVia.Models
{
    /// <summary>
    /// Uploads files to the Settings.StorageContainer container of the Settings.StorageConnection
    /// account and hands back the blob's absolute address.
    /// </summary>
    public static class BlobStorageService
    {
        public static async Task<string> UploadBlob(byte[] data, string fileName)
        {
            var container = CloudStorageAccount.Parse(Settings.StorageConnection)
                .CreateCloudBlobClient()
                .GetContainerReference(Settings.StorageContainer);
            await container.CreateIfNotExistsAsync(BlobContainerPublicAccessType.Blob, null, null);
            var blob = container.GetBlockBlobReference(fileName);
            await blob.UploadFromByteArrayAsync(data, 0, data.Length);
            return blob.Uri.AbsoluteUri;
        }
    }
}
