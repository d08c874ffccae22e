/*
 * A rounded-corner pod that shows a news logo at the top-left of its cell area and, when Flash is
 * installed, hosts a Flash player that takes the logo's place once loaded. The constructor loads
 * the bitmap logo, widens the left padding so cells clear it, and creates the player parked
 * off-screen. LoadMovie loads the movie and then calls StartMovie. When the player reports the
 * complete ready state, the handler moves it over the logo spot and plays it. From then on,
 * OnPaint stops drawing the static logo while the player is on-screen and visible. Exceptions from
 * the player are caught, so the static logo remains the fallback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.StartPageKit
{
    public class NewsPodRoundCornerCellControl : RoundCornerCellControl
    {
        private Image mLogo;
        public Image Logo
        {
            get { return mLogo; }
            set { mLogo = value; }
        }

        /// <summary>
        /// Stays null when Flash is not installed or the player fails to load; every member that
        /// uses it checks for null first.
        /// </summary>
        IFlashPlayer mLogoMovie;
        IUrl mLocalMovie;
        IUrl mRemoteMovie;
        public IFlashPlayer LogoMoviePlayer
        {
            get { return mLogoMovie; }
            set { mLogoMovie = value; }
        }

        public NewsPodRoundCornerCellControl()
        {
            SuspendLayout();

            IUrl url = new Url("resources:Images/NewsIcon.bmp");
            Logo = ExternalImageManager.Shared.GetImage(url, false);

            // The left padding is the logo width plus 10, so the cell rectangle computed by the
            // base layout starts to the right of the logo.
            Padding = new System.Windows.Forms.Padding(Logo.Width + 10, 5, 5, 5);

            mLocalMovie = new Url("resources:Images/StartPageLogo.swf");
            mRemoteMovie = new Url("http://register.example/StartPage/StartPageLogo.swf");

            if (GlobalVariables.IsFlashInstalled)
            {
                try
                {
                    mLogoMovie = ComponentLoader.TryLoadFlashPlayer();
                    mLogoMovie.ReadyStateChange +=mLogoMovie_ReadyStateChange;
                    mLogoMovie.Progress +=mLogoMovie_Progress;
                    // The player starts at Left -200, outside the visible area; OnPaint treats
                    // Left >= 0 as the sign that it has been moved into place.
                    mLogoMovie.Left = -200;
                    mLogoMovie.Visible = true;

                    Controls.Add((Control)mLogoMovie);
                }
                catch (Exception)
                {
                    mLogoMovie = null;
                }
            }

            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        void mLogoMovie_ReadyStateChange(object sender, ReadyStateChangeEventArgs e)
        { 
            // State 4 is the complete ready state. Only then is the player placed at the same
            // point where OnPaint draws the logo, sized to the logo, and played.
            if (e.newState == 4)
            {
                mLogoMovie.Location = new Point(15, CellsRectangle.Y);
                mLogoMovie.Size = mLogo.Size;

                mLogoMovie.Visible = true;

                mLogoMovie.Play();
            }
        }
        void mLogoMovie_Progress(object sender, ProgressEventArgs e)
        { }
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
         
            // if the movie is playing do not draw over it.
            if (mLogoMovie != null && mLogoMovie.Left >= 0 && mLogoMovie.Visible)
                return;
            
            // Drawn after base.OnPaint, so the logo sits on top of the rounded background.
            Point loc = new Point(15, CellsRectangle.Y);
            e.Graphics.DrawImage(mLogo, loc);
        }

        public void LoadMovie()
        {
            if (mLogoMovie == null)
                return ;
            try
            {
                // The remote movie is used whenever its URL is set; the local resource is the
                // fallback.
                if (mRemoteMovie == null)
                    mLogoMovie.LoadMovie(0, mLocalMovie.ToString());
                else
                    mLogoMovie.LoadMovie(0, mRemoteMovie.ToString());
            }
            catch (Exception) { return; }

            // Reached only when LoadMovie succeeds; a load exception returns before playback
            // starts.
            StartMovie();
        }
        public void StartMovie()
        {
            if (mLogoMovie == null)
                return ;
            try
            {
                // the control has been disposed, bail out.
                if (((Control)mLogoMovie).GetTopLevelControl() == null)
                    return ;

                mLogoMovie.Play();
                // A hidden player is shown through the Win32 wrapper after Play is called.
                if (!mLogoMovie.Visible)
                    Win32Wrapper.ShowControlWithoutActivation((Control)mLogoMovie);
            }
            catch (Exception) { }
            
        }
        public void StopMovie()
        {
            if (mLogoMovie == null)
                return ;
            // Hiding the player makes OnPaint draw the static logo again.
            try { mLogoMovie.Visible = false; mLogoMovie.Stop();} catch (Exception) { }
        }
    }
}
