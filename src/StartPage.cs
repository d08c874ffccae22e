/*
 * An editor for the start page that has no file behind it and cannot be saved. One
 * StartPagePaneView is created in the constructor and serves as the main pane view, or is added
 * directly to the editor body when panes cannot be used. Opening schedules the pane's download for
 * later on the UI thread, and closing stops the pane's movie.
 */
using System;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.StartPageKit
{
    public class StartPage : Editor, IStartPage
    {
        private StartPagePaneView mPaneView;

        #region IStartPage Members

        public IStartPageView StartPageView
        {
            get { return mPaneView; }
        }

        #endregion

        public virtual bool CanRunProperties
        {
            get { return false; }
        }

        public override string RegistryRoot
        {
            get { return "StartPage"; }
        }

        public override string TypeLabel
        {
            get { return StringResources.Get(12, "Start Page"); }
        }

        public StartPage()
        {
            HideExtension = true;

            HasFileBackend = false;

            // The one pane view for this editor. It is filled into its parent here, but only
            // attached in Init or through NewPaneView.
            mPaneView = new StartPagePaneView();
            mPaneView.Dock = DockStyle.Fill;
            mPaneView.Visible = true;

            // Look for the Topic ID associated to the StartPage.
            this.HelpSystemCSHID = "Start_Page";
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override void Init()
        {
            base.Init();

            if (!CanUsePanes)
            {
                EditorBody.Controls.Add(mPaneView);
                // Index 0 puts the view first in the body's z-order, ahead of the body's other
                // child controls.
                EditorBody.Controls.SetChildIndex(mPaneView, 0);
            }
        }

        protected override void PostInitCapabilities()
        {
            base.PostInitCapabilities();

            // Applied after the base capability setup, so these flags override whatever it
            // enabled.
            CanSave = false;
            CanSaveAs = false;
            CanSaveTo = false;
        }

        protected override IPaneView NewPaneView(Pane pane)
        {
            // Only allow one and the same browser perspective pane to be active
            if (pane.Name == "_MainView")
            {
                return mPaneView;
            }

            return base.NewPaneView(pane);
        }

        public override void SelectPrimary()
        {
            mPaneView.SelectPrimary();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            mPaneView.StopMovie();
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            // The tab's small image is taken from the open-start-page command.
            SmallTypeImage = new ViewOpenStartPageCommand().Image;

            // We want the flash to resume if needed.
            mPaneView.BeginInvoke(new MethodInvoker(mPaneView.StartDownload));
        }


        /// <summary>
        /// Left empty because the page has no file backend; the URL is not used.
        /// </summary>
        protected override void Open1(IUrl url)
        {            
        }

        protected override void BuildStandardToolStripItems(ToolStrip strip)
        {
        }


    }
}
