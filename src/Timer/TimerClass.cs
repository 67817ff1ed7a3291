using System;
using System.Windows.Threading;

namespace CityClock.Timer
{
    /// <summary>
    /// Calls its handler every given number of seconds, starting at once.
    /// </summary>
    public class TimerClass
    {
        private DispatcherTimer _timer = new DispatcherTimer();

        public TimerClass(int seconds, EventHandler onTick)
        {
            _timer.Interval = TimeSpan.FromSeconds(seconds);
            _timer.Tick += onTick;
            _timer.Start();
        }
    }
}
