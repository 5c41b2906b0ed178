/*
 * Splash screens expose a ManualResetEvent that other threads can wait on.
 */
using System.Threading;

namespace FontManager.SplashScreen
{
    internal interface ISplashScreen
    {
        ManualResetEvent FadingInCompleted { get; }
    }
}
