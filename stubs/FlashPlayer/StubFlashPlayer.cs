// Stand-in for the Flash player, which can't be had here: it fetches no movie. LoadMovie reports
// the movie loaded at once; Play paints a plain moving picture until Stop.
using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.CommonInterfacesKit;

namespace StubFlashPlayer
{
    public class StubFlashPlayer : Control, IFlashPlayer
    {
        private Timer mTimer = new Timer();
        private int mFrame;

        public event EventHandler<ReadyStateChangeEventArgs> ReadyStateChange;
        public event EventHandler<ProgressEventArgs> Progress;

        public StubFlashPlayer()
        {
            DoubleBuffered = true;
            mTimer.Interval = 50;
            mTimer.Tick += delegate { mFrame++; Invalidate(); };
        }

        public bool IsPlaying
        {
            get { return mTimer.Enabled; }
        }

        public void LoadMovie(int layer, string url)
        {
            if (Progress != null)
                Progress(this, new ProgressEventArgs { percentDone = 100 });
            if (ReadyStateChange != null)
                ReadyStateChange(this, new ReadyStateChangeEventArgs { newState = 4 });
        }

        public void Play()
        {
            mTimer.Start();
        }

        public void Stop()
        {
            mTimer.Stop();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A dot circling the middle of the control.
            double angle = mFrame * Math.PI / 12;
            int r = Math.Min(Width, Height) / 4;
            int x = Width / 2 + (int)(r * Math.Cos(angle)) - r / 2;
            int y = Height / 2 + (int)(r * Math.Sin(angle)) - r / 2;
            e.Graphics.Clear(Color.White);
            e.Graphics.FillEllipse(Brushes.SteelBlue, x, y, r, r);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                mTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
