using System;
using System.Windows.Controls;
using Microsoft.Devices.Sensors;

namespace CityClock.UserControls
{
    /// <summary>
    /// Follows the phone's accelerometer and tells when the phone turns onto its side
    /// ("Landscape") or upright again ("Portrait").
    /// </summary>
    public class AccelerometerControl : UserControl
    {
        private Accelerometer _accelerometer = new Accelerometer();
        private bool _landscape;

        public event Action<string> OnTurnDisplay;

        public AccelerometerControl()
        {
            _accelerometer.ReadingChanged += OnReadingChanged;
            _accelerometer.Start();
        }

        public double XPos { get; private set; }
        public double ZPos { get; private set; }

        // Readings come from the sensor, not the page; the turn is raised on the page's Dispatcher.
        void OnReadingChanged(object sender, AccelerometerReadingEventArgs e)
        {
            XPos = e.X;
            ZPos = e.Z;
            bool landscape = Math.Abs(e.X) > Math.Abs(e.Y);
            if (landscape == _landscape)
                return;
            _landscape = landscape;
            Dispatcher.BeginInvoke(() =>
            {
                if (OnTurnDisplay != null)
                    OnTurnDisplay(landscape ? "Landscape" : "Portrait");
            });
        }
    }
}
