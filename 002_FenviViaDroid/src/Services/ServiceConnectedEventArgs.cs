/*
 * Event data carrying the IBinder handed over when a service connects.
 */
using System;
using Android.OS;

namespace FenviVia.Droid.Services
{
    public class ServiceConnectedEventArgs : EventArgs
    {
        public IBinder Binder { get; set; }
    }
}
