/*
 * Hosts the start page as the window body, under a View menu whose Refresh item works through the
 * start page's view. Commands sent from the page's cells reach this window through CommandRouter.
 * OnCommand handles opening a project, opening a recent project and opening a link in a browser.
 * Recent projects are kept in a text file under the user's application data folder. Opening a
 * project moves it to the end of that file and reloads the page's recent list.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.StartPageKit
{
    /// <summary>
    /// The program's window: the start page, a View menu, and the recent projects list. It opens
    /// projects and links that the page's cells send it.
    /// </summary>
    public class MainWindow : Form, ICommandHandler
    {
        private StartPage mStartPage;
        private ToolStripMenuItem mRefreshItem;

        /// <summary>One URL a line, oldest first.</summary>
        public static string RecentListFile
        {
            get
            {
                // The file sits in a TELTATRO folder under the roaming application data folder.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "TELTATRO", "RecentProjects.txt");
            }
        }

        public StartPage StartPage
        {
            get { return mStartPage; }
        }

        public MainWindow()
        {
            Width = 1000;
            Height = 750;

            mStartPage = new StartPage();
            mStartPage.Init();
            mStartPage.Dock = DockStyle.Fill;
            Controls.Add(mStartPage);
            Text = mStartPage.TypeLabel;

            mRefreshItem = new ToolStripMenuItem(new ViewRefreshCommand().MenuTitle);
            mRefreshItem.ShortcutKeys = Keys.F5;
            // Each click routes a new refresh command, starting at the page's view.
            mRefreshItem.Click += delegate { RouteToPage(new CommandContext(new ViewRefreshCommand())); };
            ToolStripMenuItem view = new ToolStripMenuItem("&View", null, mRefreshItem);
            // The item's Enabled state is worked out again each time the View menu opens.
            view.DropDownOpening += delegate { UpdateRefreshItem(); };
            MenuStrip menu = new MenuStrip();
            menu.Items.Add(view);
            Controls.Add(menu);
            MainMenuStrip = menu;

            IStartPageView page = mStartPage.StartPageView;
            string newsUrl = GlobalVariables.AppSettings["NewsUrl"];
            // The page gets a news URL only when the NewsUrl setting is present and not empty.
            if (!string.IsNullOrEmpty(newsUrl))
                page.DownloadUrl = new Url(newsUrl);
            page.LoadRecentList(LoadRecentProjects());
            // Adds a task cell for the Open command; clicking it routes a FileOpenCommand.
            page.AddTask(new FileOpenCommand());
            UpdateRefreshItem();
        }

        private bool RouteToPage(CommandContext cc)
        {
            // Starts at the page's view, so the view and its parents get the first chance to
            // handle the command.
            return CommandRouter.Route((Control)mStartPage.StartPageView, cc);
        }

        private void UpdateRefreshItem()
        {
            CommandContext cc = new CommandContext(new ViewRefreshCommand());
            cc.InUpdate = true;
            // The item is enabled only when a handler takes the command in the update pass and
            // sets Enabled. If no handler takes it, the item is disabled.
            mRefreshItem.Enabled = RouteToPage(cc) && cc.Enabled;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Opens the start page with no URL once the form has loaded, then gives it the focus.
            mStartPage.Open(null);
            mStartPage.SelectPrimary();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Runs the start page's close hook before it is disposed.
            mStartPage.Close();
            mStartPage.Dispose();
            base.OnFormClosed(e);
        }

        public bool OnCommand(CommandContext cc)
        {
            if (cc.Command is FileOpenRecentFileCommand)
            {
                // The argument is cast to IUrl; any other argument type throws.
                OpenProject((IUrl)cc.Argument);
                return true;
            }
            if (cc.Command is FileOpenCommand)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    // Cancelling the dialog opens nothing, but the command still counts as
                    // handled.
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        OpenProject(new Url(dialog.FileName));
                }
                return true;
            }
            if (cc.Command is ViewOpenSelectionInBrowserCommand)
            {
                string browser = GlobalVariables.AppSettings["Browser"];
                // With no Browser setting, the system opens the URL with its default handler.
                // Otherwise the configured program starts with the URL as its argument.
                if (string.IsNullOrEmpty(browser))
                    Process.Start(cc.Argument.ToString());
                else
                    Process.Start(browser, cc.Argument.ToString());
                return true;
            }
            // Returning false lets Route go on to this window's parents.
            return false;
        }

        private static UrlList LoadRecentProjects()
        {
            UrlList urls = new UrlList();
            // A missing file gives an empty list; blank lines are skipped.
            if (File.Exists(RecentListFile))
            {
                foreach (string line in File.ReadAllLines(RecentListFile))
                {
                    if (line.Length > 0)
                        urls.Add(new Url(line));
                }
            }
            return urls;
        }

        /// <summary>
        /// This program has no document editors: opening a project makes it the newest in the
        /// recent list.
        /// </summary>
        private void OpenProject(IUrl url)
        {
            UrlList urls = LoadRecentProjects();
            // Duplicates are matched by exact URL string. Removing one and then appending makes it
            // the newest: with a, b, c in the file, opening b gives a, c, b.
            urls.RemoveAll(u => u.ToString() == url.ToString());
            urls.Add(url.ToUrl());
            // Does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(RecentListFile));
            File.WriteAllLines(RecentListFile, urls.ConvertAll(u => u.ToString()));

            // The view reloads from the saved list, then plays the animation for the opened URL.
            mStartPage.StartPageView.LoadRecentList(urls);
            mStartPage.StartPageView.StartLoadedAnimation(url);
        }
    }
}
