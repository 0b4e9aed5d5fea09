/*
 * Registered through the Xamarin.Forms dependency attribute as the Android implementation of
 * IShare; the constructor captures the application-wide context, not an activity, for later use.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using FenviVia.Helpers;
using System;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(FenviVia.Droid.Helpers.Share))]
namespace FenviVia.Droid.Helpers
{
    class Share : IShare
    {
        private readonly Context _context;

        public Share()
        {
            _context = Application.Context;
        }
        public async Task Show(string title, string message, byte[] image)
        {
            await Task.FromResult<bool>(true);
        }
    }
}
