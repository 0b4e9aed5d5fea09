using System.Threading.Tasks;

namespace FenviVia.Helpers
{
    /// <summary>
    /// Shares a message and a picture through the platform; the Android head implements it.
    /// </summary>
    public interface IShare
    {
        Task Show(string title, string message, byte[] image);
    }
}
