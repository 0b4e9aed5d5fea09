/*
 * Starts a task without awaiting it but still reports a failure. Forget attaches a continuation
 * that runs only when the task faults. That continuation raises the static
 * ForgottenExceptionOccurred event with the faulted task. With no subscriber, nothing reports the
 * fault.
 */
using System;
using System.Threading.Tasks;

namespace FenviVia.Helpers
{
    public static class TaskExtensions
    {
        public static event EventHandler<ForgottenExceptionEventArgs> ForgottenExceptionOccurred;

        public static void Forget(this Task task) => task.ContinueWith(t =>
        {
            if (ForgottenExceptionOccurred == null)
                return;
            ForgottenExceptionOccurred.Invoke(null, new ForgottenExceptionEventArgs(t));
        }, TaskContinuationOptions.OnlyOnFaulted);
    }

    public class ForgottenExceptionEventArgs : EventArgs
    {
        public Task FaultedTask {get; }
        public ForgottenExceptionEventArgs(Task task) => FaultedTask = task;
    }
}
