// Part of the phone stand-in (stubs/Device): what Xamarin.Forms' Android platform sets up at Forms.Init, for a
// screen that is only read as text: platform services on the main loop, the device's size and idiom, the system
// styles, and animations that jump to their end (as with Android's animations turned off).
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessPhone
{
    static class Headless
    {
        public static void SetUp(Phone phone)
        {
            Device.PlatformServices = new PlatformServices(phone);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(Array.Empty<string>());
            Ticker.SetDefault(new InstantTicker(phone.Loop));
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        sealed class PlatformServices : IPlatformServices
        {
            readonly Phone phone;
            public PlatformServices(Phone phone) => this.phone = phone;
            public bool IsInvokeRequired => !phone.Loop.IsMainThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// The theme is always Light here, where Android's platform services follow the
            /// system's dark mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => phone.Loop.Enqueue(action);
            public void StartTimer(TimeSpan interval, Func<bool> callback) => phone.Loop.StartTimer(interval, callback);
            public Ticker CreateTicker() => new InstantTicker(phone.Loop);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// Opening a link only writes a line to the phone's output, where Android would start
            /// an activity to view the link.
            /// </summary>
            public void OpenUriAction(Uri uri) => phone.Say("[abre] " + uri);
            public void QuitApplication() => phone.Say("[la app se cierra]");
            public IIsolatedStorageFile GetUserStoreForApplication() => new Storage();
            /// <summary>
            /// Every view measures as 100 by 40 whatever the constraints, where Android measures
            /// the native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
                NamedSize.Body => 16, NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Subtitle => 16,
                NamedSize.Title => 24, _ => 14,
            };

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using var client = new HttpClient();
                return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
            }
        }

        sealed class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// A fixed screen of 1080 by 1920 pixels at scale 3, that is 360 by 640 units, where
            /// Android reads these from the display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        sealed class InstantTicker : Ticker
        {
            readonly MainLoop loop;
            public InstantTicker(MainLoop loop) => this.loop = loop;
            /// <summary>
            /// With SystemEnabled false and an EnableTimer that only queues SendFinish on the main
            /// loop, nothing ticks frame by frame as Android's ticker does.
            /// </summary>
            public override bool SystemEnabled => false;
            protected override void EnableTimer() => loop.Enqueue(SendFinish);
            protected override void DisableTimer() { }
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var styles = new ResourceDictionary();
                void Add(string key, double size) =>
                    styles[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
                Add(Device.Styles.TitleStyleKey, 24);
                Add(Device.Styles.SubtitleStyleKey, 16);
                Add(Device.Styles.BodyStyleKey, 16);
                Add(Device.Styles.CaptionStyleKey, 12);
                Add(Device.Styles.ListItemTextStyleKey, 16);
                Add(Device.Styles.ListItemDetailTextStyleKey, 14);
                return styles;
            }
        }
    }

    /// <summary>The app's own storage (Forms keeps its image cache there): a folder under the temp directory.</summary>
    class Storage : IIsolatedStorageFile
    {
        static readonly string Root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fenvivia-phone");
        static string P(string path) => System.IO.Path.Combine(Root, path);
        public Task CreateDirectoryAsync(string path) { System.IO.Directory.CreateDirectory(P(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(System.IO.Directory.Exists(P(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(System.IO.File.Exists(P(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)System.IO.File.GetLastWriteTime(P(path)));
        public Task<System.IO.Stream> OpenFileAsync(string path, System.IO.FileMode mode, System.IO.FileAccess access) =>
            Task.FromResult<System.IO.Stream>(System.IO.File.Open(P(path), mode, access));
        public Task<System.IO.Stream> OpenFileAsync(string path, System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share) =>
            Task.FromResult<System.IO.Stream>(System.IO.File.Open(P(path), mode, access, share));
    }
}
