using System;
using System.Drawing;

namespace TELTATRO.CommonInterfacesKit
{
    /// <summary>
    /// A Flash movie player control. ComponentLoader creates it from the assembly that the app
    /// setting FlashPlayer names.
    /// </summary>
    public interface IFlashPlayer
    {
        event EventHandler<ReadyStateChangeEventArgs> ReadyStateChange;
        event EventHandler<ProgressEventArgs> Progress;

        int Left { get; set; }
        bool Visible { get; set; }
        Point Location { get; set; }
        Size Size { get; set; }

        void Play();
        void Stop();
        void LoadMovie(int layer, string url);
    }

    public class ReadyStateChangeEventArgs : EventArgs
    {
        /// <summary>The player's ready state; 4 is loaded.</summary>
        public int newState;
    }

    public class ProgressEventArgs : EventArgs
    {
        public int percentDone;
    }
}
