namespace Common.Helper
{
    public static class TimeHelper
    {
        /// <summary>
        /// Milliseconds since the Unix epoch.
        /// </summary>
        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }

    public class TimerComponent
    {
        public static TimerComponent Instance { get; } = new();
    }

    public static class TimerComponentSystem
    {
        /// <summary>
        /// Completes after the given number of milliseconds.
        /// </summary>
        public static Task WaitAsync(this TimerComponent self, long time)
        {
            return Task.Delay(TimeSpan.FromMilliseconds(time));
        }
    }
}
