// Stand-in for Xamarin.Plugin.FilePicker (Plugin.FilePicker): the file the picker hands back is the one
// the phone queued in CrossFilePicker.NextFile (its `file` command); none queued = picker closed (null).
using System.Threading;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public string FileName { get; set; }
        public byte[] DataArray { get; set; }
    }
}

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static FilePickerImplementation Current { get; } = new FilePickerImplementation();

        /// <summary>The next file the picker hands back; taken once, then cleared.</summary>
        public static FileData NextFile;
    }

    public class FilePickerImplementation
    {
        public Task<FileData> PickFile() => Task.FromResult(Interlocked.Exchange(ref CrossFilePicker.NextFile, null));
    }
}
