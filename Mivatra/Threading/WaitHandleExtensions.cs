/*
 * Adds wait helpers. WaitAny returns the handle that was signaled instead of its index. The
 * WaitOne overloads make a blocking wait cancellable by waiting in slices (200 ms by default) and
 * checking the token between slices.
 */
using System;
using System.Threading;

namespace Mivatra.Threading
{
    public static class WaitHandleExtensions
    {
        public static WaitHandle WaitAny(this WaitHandle[] waitHandles)
        {
            // Waits without a timeout. If several handles are signaled, the lowest index wins.
            var index = WaitHandle.WaitAny(waitHandles);

            return waitHandles[index];
        }

        public static bool WaitOne(this WaitHandle waitHandle, CancellationToken cancellationToken)
        {
            return waitHandle.WaitOne(cancellationToken, 200);
        }

        public static bool WaitOne(this WaitHandle waitHandle, CancellationToken cancellationToken, int spinTimeoutMilliseconds)
        {
            return waitHandle.WaitOne(cancellationToken, TimeSpan.FromMilliseconds(spinTimeoutMilliseconds));
        }

        public static bool WaitOne(this WaitHandle waitHandle, CancellationToken cancellationToken, TimeSpan spinTimeout)
        {
            while (true)
            {
                // The handle is tested before the token on each pass. A signal therefore wins over
                // a token that is already cancelled, and a cancellation is noticed up to one slice
                // late.
                if (waitHandle.WaitOne(spinTimeout))
                    return true;

                cancellationToken.ThrowIfCancellationRequested();
            }
        }
    }
}
