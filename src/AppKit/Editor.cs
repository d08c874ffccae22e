using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
    /// <summary>
    /// A document tab: a tool strip above a body. Init builds them; Open and Close run the
    /// editor's own open and close handling.
    /// </summary>
    public abstract class Editor : UserControl
    {
        private Control mEditorBody;

        public Control EditorBody
        {
            get { return mEditorBody; }
        }

        public bool HideExtension { get; set; }
        public bool HasFileBackend { get; set; } = true;
        public string HelpSystemCSHID { get; set; }
        public Image SmallTypeImage { get; set; }
        public bool CanSave { get; set; }
        public bool CanSaveAs { get; set; }
        public bool CanSaveTo { get; set; }

        public abstract string RegistryRoot { get; }
        public abstract string TypeLabel { get; }

        /// <summary>Whether the body holds the main pane view that NewPaneView makes.</summary>
        public virtual bool CanUsePanes
        {
            get { return false; }
        }

        public virtual void Init()
        {
            mEditorBody = new Panel();
            mEditorBody.Dock = DockStyle.Fill;
            Controls.Add(mEditorBody);

            ToolStrip strip = new ToolStrip();
            BuildStandardToolStripItems(strip);
            if (strip.Items.Count > 0)
                Controls.Add(strip);

            if (CanUsePanes)
            {
                Control view = (Control)NewPaneView(new Pane("_MainView"));
                view.Dock = DockStyle.Fill;
                mEditorBody.Controls.Add(view);
            }

            PostInitCapabilities();
        }

        protected virtual void PostInitCapabilities()
        {
            CanSave = HasFileBackend;
            CanSaveAs = HasFileBackend;
            CanSaveTo = HasFileBackend;
        }

        public void Open(IUrl url)
        {
            Open1(url);
            OnOpened();
        }

        public void Close()
        {
            OnClosed(EventArgs.Empty);
        }

        public virtual void SelectPrimary()
        {
            Focus();
        }

        /// <summary>Runs after Open1; a hook for the editor.</summary>
        protected virtual void OnOpened()
        {
        }

        /// <summary>Runs when the editor closes; a hook for the editor.</summary>
        protected virtual void OnClosed(EventArgs e)
        {
        }

        /// <summary>Adds the tool strip items that every editor has: none in this program.</summary>
        protected virtual void BuildStandardToolStripItems(ToolStrip strip)
        {
        }

        protected virtual IPaneView NewPaneView(Pane pane)
        {
            return new PaneView();
        }

        protected abstract void Open1(IUrl url);
    }

    public class Pane
    {
        public Pane(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public interface IPaneView
    {
    }

    /// <summary>A scrolling view inside an editor; it handles the commands that reach it.</summary>
    public class PaneView : UserControl, IPaneView, ICommandHandler
    {
        public bool DisposeOnClose { get; set; }

        public virtual bool OnCommand(CommandContext cc)
        {
            return false;
        }

        public virtual void SelectPrimary()
        {
            Focus();
        }
    }

    public interface IStartPage
    {
        IStartPageView StartPageView { get; }
    }

    /// <summary>What the program sets on the start page.</summary>
    public interface IStartPageView
    {
        IUrl DownloadUrl { get; set; }
        void LoadRecentList(UrlList urls);
        ControlCell AddTask(Command command);
        void StartLoadedAnimation(IUrl url);
    }
}
