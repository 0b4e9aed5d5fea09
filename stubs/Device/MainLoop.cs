// Part of the phone stand-in (stubs/Device): Android's main thread. One thread runs, one at a time, what is
// posted to it (BeginInvokeOnMainThread, async continuations through its SynchronizationContext) and the timers
// that are due. WaitIdle tells a caller on another thread when the work a command started has finished.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace HeadlessPhone
{
    public sealed class MainLoop : SynchronizationContext, IDisposable
    {
        public static readonly TimeSpan Settle = TimeSpan.FromMilliseconds(100);   // quiet time that counts as idle
        public static readonly TimeSpan Linger = TimeSpan.FromMilliseconds(1500);  // ... while an async void still waits
        static int requests;                                                      // HTTP requests in flight
        readonly object gate = new object();
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<(DateTime Due, TimeSpan Every, Func<bool> Tick)> timers = new List<(DateTime, TimeSpan, Func<bool>)>();
        int operations;                                                           // async void methods under way
        bool busy, stopped;
        DateTime lastWork = DateTime.UtcNow;

        public Thread Thread { get; }
        public event Action<Exception> Error;
        public Func<bool> WaitsForUser = () => false;

        static MainLoop() => DiagnosticListener.AllListeners.Subscribe(new HttpWatch());

        public MainLoop()
        {
            Thread = new Thread(Run) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == Thread;
        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public void Enqueue(Action action)
        {
            lock (gate) { queue.Enqueue(action); Monitor.PulseAll(gate); }
        }

        public void StartTimer(TimeSpan every, Func<bool> tick)
        {
            lock (gate) { timers.Add((DateTime.UtcNow + every, every, tick)); Monitor.PulseAll(gate); }
        }

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        public T Invoke<T>(Func<T> func)
        {
            if (IsMainThread) return func();
            T result = default;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        public int Operations => Volatile.Read(ref operations);

        /// <summary>Blocks until nothing is queued, no timer is due soon, no HTTP request is in flight and the
        /// loop has been quiet for a while: longer while more async void methods wait than <paramref name="baseline"/>
        /// (those that already waited before the command), at most <paramref name="max"/>.</summary>
        public void WaitIdle(int baseline = 0, TimeSpan? max = null)
        {
            var start = DateTime.UtcNow;
            var end = start + (max ?? TimeSpan.FromSeconds(30));
            while (DateTime.UtcNow < end)
            {
                Thread.Sleep(10);
                lock (gate)
                {
                    if (busy || queue.Count > 0 || Volatile.Read(ref requests) > 0) continue;
                    if (timers.Any(t => t.Due <= start + TimeSpan.FromSeconds(2))) continue;
                    var quiet = DateTime.UtcNow - lastWork;
                    if (quiet >= (Operations > baseline && !WaitsForUser() ? Linger : Settle)) return;
                }
            }
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    while (next == null)
                    {
                        if (stopped) return;
                        var now = DateTime.UtcNow;
                        int due = timers.FindIndex(t => t.Due <= now);
                        if (queue.Count > 0) next = queue.Dequeue();
                        else if (due >= 0)
                        {
                            var t = timers[due];
                            timers.RemoveAt(due);
                            next = () => { if (t.Tick()) StartTimer(t.Every, t.Tick); };
                        }
                        else Monitor.Wait(gate, timers.Count == 0 ? Timeout.Infinite
                            : (int)Math.Max(1, (timers.Min(t => t.Due) - now).TotalMilliseconds));
                    }
                    busy = true;
                }
                try { next(); }
                catch (Exception e) { Error?.Invoke(e); }
                lock (gate) { busy = false; lastWork = DateTime.UtcNow; }
            }
        }

        public void Dispose()
        {
            lock (gate) { stopped = true; Monitor.PulseAll(gate); }
        }

        // Counts the requests HttpClient has sent and not yet answered (its diagnostic events).
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref requests);
                else if (e.Key == "System.Net.Http.Response") Interlocked.Decrement(ref requests);
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }
}
