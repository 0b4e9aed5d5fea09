// Stand-in for Xam.Plugin.Media (Plugin.Media): there is no camera or gallery here, so the photo that
// either one "returns" is the one the phone queued in CrossMedia.NextPhoto (its `photo` command).
// Nothing queued means the user cancelled: TakePhotoAsync/PickPhotoAsync return null.
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice { Rear, Front }

    public enum PhotoSize { Small, Medium }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public CameraDevice DefaultCamera { get; set; }
    }

    public class MediaFile
    {
        readonly byte[] datos;

        public MediaFile(string path, byte[] datos)
        {
            Path = path;
            this.datos = datos ?? new byte[0];
        }

        public string Path { get; }

        public Stream GetStream() => new MemoryStream(datos, false);

        // The queued bytes are stored as they are, so there is no orientation to correct.
        public Stream GetStreamWithImageRotatedForExternalStorage() => GetStream();
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();

        /// <summary>The next photo the camera or gallery hands back; taken once, then cleared.</summary>
        public static MediaFile NextPhoto;

        internal static MediaFile Tomar() => Interlocked.Exchange(ref NextPhoto, null);
    }

    public class MediaImplementation
    {
        bool inicializado;

        public Task<bool> Initialize()
        {
            inicializado = true;
            return Task.FromResult(true);
        }

        public bool IsCameraAvailable => inicializado;
        public bool IsTakePhotoSupported => inicializado;
        public bool IsPickPhotoSupported => inicializado;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(CrossMedia.Tomar());

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(CrossMedia.Tomar());
    }
}
