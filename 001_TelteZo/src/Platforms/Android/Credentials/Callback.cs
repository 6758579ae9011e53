/*
 * Turns the callback-based Android credential manager API into an awaitable Task: OnResult
 * completes it with the result cast to TResult, OnError faults it with the error cast to
 * TException, and the cancellation token cancels it. Because every path uses a Try method,
 * whichever outcome arrives first wins and later ones are ignored.
 */
#nullable enable

using AndroidX.Credentials;
using Java.Lang;
using System;
using System.Threading;
using System.Threading.Tasks;

#pragma warning disable CS1591

namespace TelteZo.Platforms.Android.Credentials
{
    internal class Callback<TResult, TException> : Java.Lang.Object,
        ICredentialManagerCallback
        where TResult : Java.Lang.Object where TException : Java.Lang.Exception
    {
        readonly TaskCompletionSource<TResult> _taskCompletionSource;

        public Callback(CancellationToken cancellationToken)
        {
            _taskCompletionSource = new TaskCompletionSource<TResult>();
            cancellationToken.Register(() => _taskCompletionSource.TrySetCanceled());
        }

        public Task<TResult> Task => _taskCompletionSource.Task;

        protected void ReportSuccess(TResult result) =>
            _taskCompletionSource.TrySetResult(result);

        protected void ReportException(TException exception) =>
            _taskCompletionSource.TrySetException(exception);

        public void OnResult(Java.Lang.Object result)
        {
            ReportSuccess((TResult)result);
        }

        public void OnError(Java.Lang.Object e)
        {
            // JavaCast wraps the Java error object as TException so awaiting code can catch that
            // exception type.
            ReportException(global::Android.Runtime.Extensions.JavaCast<TException>(e)!);
        }
    }
}
