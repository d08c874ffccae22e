/*
 * Builds a start page with three rounded pods: recently opened projects, getting-started task
 * links, and a news pod filled from an XML feed. StartDownload runs OnDoDownloadTaskRoot on a
 * low-priority background thread, which tries one feed file per configured language and returns to
 * the UI thread through Invoke, landing in OnBackgroundThreadFinished or OnBackgroundThreadFailed.
 * While mBackgroundThread is non-null, further downloads are refused. During a download a timer
 * swaps the news caption colors each second; EndAnimation restores them and schedules StopMovie. A
 * reload timer repeats the download, and OnLayout sizes the pods to the client width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using System.Xml;
using System.Threading;
using TELTATRO.XmlKit;
using System.Diagnostics;

namespace TELTATRO.StartPageKit {
	/// <summary>
	/// A view that can be used to present the user with a "Start Page".
	/// This Start Page consists of the list of recently opened documents,
	/// a list of "Getting Started" commands that you can specify - and, if you have
	/// an internet connection, a display of recent news.
	/// </summary>
	public class StartPagePaneView : PaneView, IStartPageView {
		/// <summary>
		/// Milliseconds the "Loaded" caption stays on the recent list before EndLoadedAnimation
		/// restores it.
		/// </summary>
		private int mLoadedAnimationInterval = 3000;

		/// <summary>
		/// Normal news caption colors that OnAnimate and EndAnimation switch back to; StartDownload
		/// replaces both with the news pod's actual colors when it first creates the animation
		/// timer.
		/// </summary>
		Color mCaptionColorEnd = Color.FromArgb(182, 211, 137);
		Color mCaptionColorStart = Color.FromArgb(217, 231, 195);
		/// <summary>
		/// Puts back the recent list's caption text and colors saved by StartLoadedAnimation, then
		/// stops and releases the timer. Nulling the timer lets the next StartLoadedAnimation call
		/// begin a fresh display.
		/// </summary>
		protected void EndLoadedAnimation() {

			mRecentList.Text = mSavedRecentText;

			mRecentList.CaptionColorStart = mSavedCaptionColorStart;
			mRecentList.CaptionColorEnd = mSavedCaptionColorEnd;

			mLoadedAnimationTimer.Stop();
			mLoadedAnimationTimer.Dispose();
			mLoadedAnimationTimer = null;
		}

		protected void OnLoadedAnimationEnd(object sender, EventArgs e) {
			EndLoadedAnimation();
		}

		Color mSavedCaptionColorEnd;
		Color mSavedCaptionColorStart;
		string mSavedRecentText = null;
		System.Windows.Forms.Timer mLoadedAnimationTimer;

		/// <summary>
		/// Swaps the recent list's two caption colors and shows "Loaded" plus the URL name for
		/// mLoadedAnimationInterval ms. If a display is already running, the call only ends it and
		/// returns, so the new name is not shown. The original text and colors are saved first so
		/// EndLoadedAnimation can restore them.
		/// </summary>
		public void StartLoadedAnimation(IUrl url) {
			if (mLoadedAnimationTimer != null) {
				EndLoadedAnimation();
				return;
			}

			mSavedCaptionColorStart = mRecentList.CaptionColorStart;
			mSavedCaptionColorEnd = mRecentList.CaptionColorEnd;
			mSavedRecentText = mRecentList.Text;

			mRecentList.CaptionColorStart = mSavedCaptionColorEnd;
			mRecentList.CaptionColorEnd = mSavedCaptionColorStart;
			mRecentList.Text = StringResources.Get(1, "Loaded ") + url.Name;

			mLoadedAnimationTimer = new System.Windows.Forms.Timer ();
			mLoadedAnimationTimer.Interval = mLoadedAnimationInterval;
			mLoadedAnimationTimer.Tick += new EventHandler(OnLoadedAnimationEnd);
			mLoadedAnimationTimer.Start();
			
		}

		/// <summary>
		/// Handles ViewRefreshCommand itself. During the update pass it only marks the command
		/// enabled; otherwise it starts a news download. All other commands go to the base view.
		/// </summary>
		public override bool OnCommand(CommandContext cc) {
			if (cc.Command is ViewRefreshCommand) {
				if (cc.InUpdate) {
					cc.Enabled = true;
					return true;
				}

				StartDownload();

				return true;
			}

			return base.OnCommand(cc);
		}

		public RoundCornerCellControl RecentList {
			get { return mRecentList; }
			set { mRecentList = value; }
		}

		public Control RecentListControl {
			get {
				return RecentList;
			}
		}

		/// <summary>
		/// Appends one news cell whose command opens the given URL in the browser with target
		/// "_blank". A null urlarg leaves the command argument null, which is how the placeholder
		/// and failure messages are added (those callers also disable the cell). The pane is laid
		/// out and redrawn after every item.
		/// </summary>
		public NewsItemControlCell AddNewsItem(string heading, string text, IUrl urlarg) {
			Url url = null;

			if (urlarg != null) {
				url = urlarg.ToUrl();
				url.Target = "_blank";
			}

			NewsItemControlCell c = new NewsItemControlCell();
			c.Command = new ViewOpenSelectionInBrowserCommand();
			c.Command.DefaultArgument = url;

			c.ToolTipText = StringResources.Get(2, "Open this topic in the web browser");
			c.Text = heading;
			c.BodyText = text;

			mNews.Cells.Add(c);
			PerformLayout();
			Invalidate();

			return c;
		}

		/// <summary>
		/// Swapped caption colors shown on alternate animation ticks; StartDownload overwrites them
		/// with the news pod's end and start colors reversed.
		/// </summary>
		Color mAnimationCaptionColorEnd = Color.FromArgb(200, 211, 137);
		Color mAnimationCaptionColorStart = Color.FromArgb(237, 231, 195);
		/// <summary>
		/// Caption blink period in milliseconds while a download is running.
		/// </summary>
		int mAnimationInterval = 1000;

		/// <summary>
		/// Replaces all news cells with one cell per "Headline" child of the document root; other
		/// element names are skipped. A missing Href attribute becomes an empty URL, and a missing
		/// Caption or Body child becomes empty text. Layout is suspended during the loop so the
		/// per-item PerformLayout calls in AddNewsItem are not paid in full; the explicit layout,
		/// invalidate and Refresh at the end draw the final list at once.
		/// </summary>
		public void LoadNews(XmlDocument doc) {
			SuspendLayout();
			mNews.SuspendLayout();

			mNews.Cells.Clear();

			foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
				if (node.Name == "Headline") {
					string hrefstr = XmlNodeWrapper.GetAttributeString(node, "Href", "");
					string heading = "";
					XmlNode captionNode = XmlNodeWrapper.LookupChild(node, "Caption");
					if (captionNode != null) {
						heading = captionNode.InnerText;
					}
					string body = "";
					XmlNode bodyNode = XmlNodeWrapper.LookupChild(node, "Body");
					if (bodyNode != null) {
						body = bodyNode.InnerText;
					}
					AddNewsItem(heading, body, new Url(hrefstr));
				}
			}

			mNews.ResumeLayout();
			mNews.PerformLayout();
			ResumeLayout();
			PerformLayout();
			Invalidate(true);
			this.Refresh();
		}

		System.Windows.Forms.Timer mEndMovieTimer;
		/// <summary>
		/// After a download ends, the news pod's movie keeps playing this many milliseconds before
		/// OnEndMovie stops it.
		/// </summary>
		int mDelayMovieEndMilliseconds = 5000;


		/// <summary>
		/// Called on the UI thread when a download succeeds or fails. Any pending end-movie timer
		/// is replaced by a new one, so the five-second delay restarts. It stops the blink timer
		/// and puts back the normal caption colors with the tick reset, so the caption never stays
		/// in its swapped state.
		/// </summary>
		protected void EndAnimation() {

			if (mEndMovieTimer != null) {
				mEndMovieTimer.Stop();
				mEndMovieTimer.Dispose();
				mEndMovieTimer = null;
			}

			mEndMovieTimer = new System.Windows.Forms.Timer ();
			mEndMovieTimer.Interval = mDelayMovieEndMilliseconds;
			mEndMovieTimer.Tick += new EventHandler(OnEndMovie);
			mEndMovieTimer.Start();

			mAnimationTimer.Stop();
			mAnimationTimer.Dispose();

			mAnimationTick = 0;
			mNews.CaptionColorStart = mCaptionColorStart;
			mNews.CaptionColorEnd = mCaptionColorEnd;
		}

		/// <summary>
		/// Blink phase: 0 means the next tick shows the swapped colors, 1 means it shows the normal
		/// ones.
		/// </summary>
		int mAnimationTick = 0;

		protected void OnAnimate(object sender, EventArgs e) {
			if (mAnimationTick == 0) {
				mNews.CaptionColorStart = mAnimationCaptionColorStart;
				mNews.CaptionColorEnd = mAnimationCaptionColorEnd;
				mAnimationTick = 1;
				return;
			}
			else {
				mNews.CaptionColorStart = mCaptionColorStart;
				mNews.CaptionColorEnd = mCaptionColorEnd;
				mAnimationTick = 0;
				return;
			}
		}
		System.Windows.Forms.Timer mAnimationTimer;

		/// <summary>
		/// Runs on the UI thread through Invoke. The IsDisposed check covers a pane closed while
		/// the thread was still working. Clearing mBackgroundThread lets StartDownload run again.
		/// The news list is then replaced by one disabled message cell.
		/// </summary>
		protected void OnBackgroundThreadFailed() {
			if (IsDisposed) { return; }
			mBackgroundThread = null;
			
			EndAnimation();
			
			mNews.Cells.Clear();
			NewsItemControlCell item = this.AddNewsItem(StringResources.Get(3, "No Internet Connection or blocked by firewall "), StringResources.Get(4, "Failed to connect to Fabrikam - hit F5 to retry"), null);
			item.Enabled = false;
			mNews.Invalidate();
			Refresh();
		}

		/// <summary>
		/// Success path, marshalled to the UI thread. It clears the busy marker, ends the
		/// animation, and builds the news list from the document the worker loaded.
		/// </summary>
		protected void OnBackgroundThreadFinished() {
			if (IsDisposed) { return; }
			mBackgroundThread = null;
			
			EndAnimation();

			LoadNews(mLoadingDocument);
		}

		[DebuggerNonUserCode]
		protected void OnDoDownloadTaskRoot() {

			if (IsDisposed) { return; }
			var langs = StringManager.GetLanguages ();
			for (int i = 0, c = langs.Count; i < c; ++i) {
				string lang = langs [i];

				Url url = mDownloadUrl.ToUrl ();

				if (lang != "en") {
					url.SetFileName (url.GetFileName () + "_" + lang);
				}
			
				try {
					mLoadingDocument = new XmlDocument ();
					XmlReaderSettings settings = new XmlReaderSettings ();
					// Ignoring DTDs lets documents with a DOCTYPE load without processing it.
					settings.DtdProcessing = DtdProcessing.Ignore;
					using (XmlReader reader = XmlReader.Create (url.ToString (), settings)) {
						mLoadingDocument.Load (reader);
					}
				} catch (Exception) {
					if (IsDisposed) {
						return;
					}

					if (i < c - 1) {
						if (i != 0 || lang != "en") {
							continue;
						}
					}

					// Failure path: waits two seconds on this background thread before reporting,
					// so the UI thread is not blocked.
					Thread.Sleep (2000);
					GlobalVariables.SlowDown ();
					GlobalVariables.SlowDown ();
					GlobalVariables.SlowDown ();
					GlobalVariables.SlowDown ();
					GlobalVariables.SlowDown ();
					GlobalVariables.SlowDown ();

					if (!IsDisposed) {
						Invoke (new MethodInvoker (OnBackgroundThreadFailed));
					}
					return;
				}
				break;
			}

			GlobalVariables.SlowDown();
			GlobalVariables.SlowDown();
			GlobalVariables.SlowDown();
			GlobalVariables.SlowDown();
			GlobalVariables.SlowDown();
			GlobalVariables.SlowDown();

			if (IsDisposed) { return; }
			Invoke(new MethodInvoker(OnBackgroundThreadFinished));
		}

		
		Thread mBackgroundThread = null;
		/// <summary>
		/// Reload period: 900000 ms is fifteen minutes between automatic downloads.
		/// </summary>
		int mReloadTimerMilliseconds = 900000;

		System.Windows.Forms.Timer mReloadTimer = null;

		/// <summary>
		/// Written by the background thread and read by OnBackgroundThreadFinished after Invoke, so
		/// the UI thread only reads it once the worker has finished with it.
		/// </summary>
		XmlDocument mLoadingDocument = null;

		protected void OnEndMovie(object sender, EventArgs e) {
			StopMovie();
		}

		protected void OnReload(object sender, EventArgs e) {
			StartDownload();
		}

		/// <summary>
		/// Starts a download of information about news and updates from the internet.
		/// </summary>
		public void StartDownload() {
			// A download already in progress makes this a no-op; the marker is cleared only by the
			// finished and failed handlers.
			if (mBackgroundThread != null) {
				return;
			}

			mNews.LoadMovie();

			// The reload timer is created once and keeps firing OnReload, which calls back into
			// this method.
			if (mReloadTimer == null) {
				mReloadTimer = new System.Windows.Forms.Timer ();
				mReloadTimer.Interval = mReloadTimerMilliseconds;
				mReloadTimer.Tick += new EventHandler(OnReload);
				mReloadTimer.Start();
			}

			// Colors are captured only when the blink timer is first created, so they record the
			// pod's unswapped colors.
			if (mAnimationTimer == null) {
				mCaptionColorStart = mNews.CaptionColorStart;
				mCaptionColorEnd = mNews.CaptionColorEnd;

				mAnimationCaptionColorStart = mNews.CaptionColorEnd;
				mAnimationCaptionColorEnd = mNews.CaptionColorStart;

				mAnimationTimer = new System.Windows.Forms.Timer ();
				mAnimationTimer.Interval = mAnimationInterval;
				mAnimationTimer.Tick += new EventHandler(OnAnimate);
			}
			mAnimationTimer.Start();
			// The "Connecting" placeholder replaces the list only when it is empty or starts with
			// a disabled cell (a placeholder or failure message). Real news therefore stays
			// visible during a refresh.
			if (mNews.Cells.Count == 0 || !mNews.Cells [0].Enabled) {
				mNews.Invalidate();
				mNews.Cells.Clear();
				NewsItemControlCell item = this.AddNewsItem(StringResources.Get(5,"Connecting to Fabrikam..."), StringResources.Get(11,"Trying to download news from Fabrikam..."), null);
				item.Enabled = false;
				mNews.Invalidate();
				mNews.Refresh();
			}

			// Lowest priority and IsBackground keep the download from competing with the UI or
			// keeping the process alive at exit.
			mBackgroundThread = new Thread(new ThreadStart(OnDoDownloadTaskRoot));
			mBackgroundThread.Priority = ThreadPriority.Lowest;
			mBackgroundThread.IsBackground = true;
			mBackgroundThread.Start();
		}

		/// <summary>
		/// Stops the animation that indicates that background downloading
		/// is taking place.
		/// </summary>
		public void StopMovie() {
			if (mEndMovieTimer != null) {
				mEndMovieTimer.Stop();
				mEndMovieTimer.Dispose();
				mEndMovieTimer = null;
			}
			mNews.StopMovie();
		}

		/// <summary>
		/// Creates the three pods with starting positions that OnLayout later recomputes. The top
		/// pods' minimum and maximum sizes fix their height to mTopPodHeight as it is at
		/// construction; changing TopPodHeight or MinPodWidth afterwards only updates the stored
		/// field.
		/// </summary>
		public StartPagePaneView() {
			SuspendLayout();
			DisposeOnClose = true;
			BackColor = Color.FromArgb(153, 153, 157);

			mRecentListImage = new FileOpenCommand ().Image;

			mRecentList = new RoundCornerCellControl();
			mRecentList.Top = mTopMargin;
			mRecentList.Left = mLeftMargin;
			mRecentList.Width = 250;
			mRecentList.Height = 300;
			mRecentList.MinimumSize = new Size (mMinPodWidth, mTopPodHeight);

			mRecentList.MaximumSize = new Size (Int32.MaxValue, mTopPodHeight);

			mRecentList.Text = StringResources.Get(6,"Open an Existing Project");
			base.Controls.Add(mRecentList);

			mTaskList = new RoundCornerCellControl();
			mTaskList.Top = mTopMargin;
			mTaskList.Left = mRecentList.Right + mInnerMargin;
			mTaskList.Width = 250;
			mTaskList.Height = 300;

			mTaskList.MinimumSize = new Size (mMinPodWidth, mTopPodHeight);

			mTaskList.MaximumSize = new Size (Int32.MaxValue, mTopPodHeight);

			mTaskList.Text = StringResources.Get(7,"Getting Started");

			base.Controls.Add(mTaskList);

			mNews = new NewsPodRoundCornerCellControl();
			mNews.Top = mRecentList.Bottom + mInnerMargin;
			mNews.Left = mLeftMargin;

			mNews.MinimumSize = new Size (mMinPodWidth, mBottomPodHeight);
			
			mNews.Text = StringResources.Get(8,"News and Updates");

			mNews.CellSpacing = 10;
			base.Controls.Add(mNews);

			ResumeLayout(false);
		}
		
		/// <summary>
		/// Stops and releases the timers it owns and aborts a running download, so no Tick or
		/// Invoke arrives for a disposed pane.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (mLoadedAnimationTimer != null) {
					mLoadedAnimationTimer.Stop();
					mLoadedAnimationTimer.Dispose();
					mLoadedAnimationTimer = null;
				}
				if (mAnimationTimer != null) {
					mAnimationTimer.Stop();
					mAnimationTimer.Dispose();
					mAnimationTimer = null;
				}
				if (mReloadTimer != null) {
					mReloadTimer.Stop();
					mReloadTimer.Dispose();
					mReloadTimer = null;
				}

				if (mBackgroundThread != null) {
					mBackgroundThread.Abort();
					mBackgroundThread = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds a link cell to the getting-started pod. The text is the menu title with its access
		/// key removed, replaced by command.Caption when that is non-null.
		/// </summary>
		public ControlCell AddTask (Command command) {
			ControlCell c = new ControlCell();

			c.CellStyle = CellStyle.Link;

			c.Command = command;
			c.Image = command.Image;
			c.ToolTipText = command.ToolTipText;
			c.Text = StringHelpers.RemoveAccessKey(command.MenuTitle);
			c.Cursor = Cursors.Hand;
			if (command.Caption != null) {
				c.Text = command.Caption;
			}

			mTaskList.Cells.Add(c);
			mTaskList.PerformLayout();
			return c;
		}

		/// <summary>
		/// Fills the recent pod from a reversed duplicate of urls, so the last entries of urls are
		/// shown first. The loop stops once more than six are taken, so at most seven are shown:
		/// ten URLs give the last seven, newest first. An empty list yields one disabled "(The
		/// recent project list is empty)" cell.
		/// </summary>
		public void LoadRecentList(UrlList urls) {
			SuspendLayout();
			mRecentList.SuspendLayout();
			mRecentList.Cells.Clear();

			UrlList reversedUrls = urls.Duplicate();
			reversedUrls.Reverse();

			UrlList shownUrls = new UrlList ();
			foreach (Url url in reversedUrls) {
				if (shownUrls.Count > 6) {
					break;
				}
				shownUrls.Add(url);
			}

			foreach (Url url in shownUrls) {
				ControlCell cell = new ControlCell();
				cell.CellStyle = CellStyle.Link;
				cell.Command = new FileOpenRecentFileCommand();
				cell.Command.DefaultArgument = url;
				cell.Image = ExternalImageManager.Shared.GetSmallImageForExtension(url);
				cell.ToolTipText = url.ToUIString();
				cell.Text = url.ToUIString();
				cell.Cursor = Cursors.Hand;
				mRecentList.Cells.Add (cell);
			}

			if (mRecentList.Cells.Count == 0) {
				ControlCell cell = new ControlCell ();
				cell.CellStyle = CellStyle.Link;
				cell.Text = StringResources.Get(9, "(The recent project list is empty)");
				cell.Enabled = false;
				mRecentList.Cells.Add (cell);
			}
		
			mRecentList.PerformLayout();
			mRecentList.ResumeLayout();
			ResumeLayout(true);
			Invalidate(true);
		}
		
		/// <summary>
		/// Null when the editor found by CommandRouter is not a StartPage.
		/// </summary>
		public StartPage Editor {
			get {
				return CommandRouter.FindEditor(this) as StartPage;
			}
		}

		#region StartPageView_UI Members

		public int BottomMargin {
			get {
				return mBottomMargin;
			}
			set {
				mBottomMargin = value;
			}
		}

		public int BottomPodHeight {
			get {
				return mBottomPodHeight;
			}
			set {
				mBottomPodHeight = value;
			}
		}

		public IUrl DownloadUrl {
			get {
				return mDownloadUrl;
			}
			set {
				mDownloadUrl = value;
			}
		}

		public bool GradientTop {
			get {
				return mGradientTop;
			}
			set {
				mGradientTop = value;
			}
		}

		public int LeftMargin {
			get {
				return mLeftMargin;
			}
			set {
				mLeftMargin = value;
			}
		}

		public int MinPodWidth {
			get {
				return mMinPodWidth;
			}
			set {
				mMinPodWidth = value;
			}
		}

		public Image RecentListImage {
			get {
				return mRecentListImage;
			}
			set {
				mRecentListImage = value;
			}
		}

		public int RightMargin {
			get {
				return mRightMargin;
			}
			set {
				mRightMargin = value;
			}
		}

		public int TopMargin {
			get {
				return mTopMargin;
			}
			set {
				mTopMargin = value;
			}
		}

		public int TopPodHeight {
			get {
				return mTopPodHeight;
			}
			set {
				mTopPodHeight = value;
			}
		}

		#endregion

		int mBottomMargin = 10;
		int mLeftMargin = 10;
		int mRightMargin = 10;
		int mTopMargin = 10;

		int mInnerMargin = 10;
		int mBottomPodHeight = 270;
		int mMinPodWidth = 220;
		int mTopPodHeight = 270;

		bool mGradientTop;

		Image mRecentListImage;

		RoundCornerCellControl mTaskList;
		RoundCornerCellControl mRecentList;
		NewsPodRoundCornerCellControl mNews;

		/// <summary>
		/// Default feed address; OnDoDownloadTaskRoot derives a per-language file name from it.
		/// </summary>
		IUrl mDownloadUrl = new Url ("http://news.fabrikam.example/newsdownloads/FabrikamFlare.xml");
		/// <summary>
		/// Places the recent and task pods side by side, each half the larger of the available
		/// width and the sum of their minimum widths plus the gap, with the news pod spanning both
		/// below. Example: client width 800 with no vertical scrollbar gives 800 − (10+10+10+16) =
		/// 754 and a pod width of 377. Positions are offset by DisplayRectangle so they follow
		/// scrolling. AutoScrollMinSize then covers the pods' right and bottom edges plus the
		/// bottom margin.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e) {
			// this can happen when clicking start page immediately after closing last doc

			if (Parent == null) {
				return;
			}
 
			int left = mLeftMargin;
			int top = mTopMargin;
			left += DisplayRectangle.X;
			top += DisplayRectangle.Y;
			// Reserves 16 pixels of width when the vertical scrollbar is hidden and none when it
			// is shown.
			int scrollbarwidth = 16;
			if (VerticalScroll.Visible) {
				scrollbarwidth = 0;
			}
			
			int minWidth = mRecentList.MinimumSize.Width + mTaskList.MinimumSize.Width + mInnerMargin;
			int height = Math.Max(mRecentList.MinimumSize.Height, mTaskList.MinimumSize.Height);

			int availableWidth = this.ClientRectangle.Width - (mLeftMargin + mRightMargin + mInnerMargin + scrollbarwidth);

			int podWidth = Math.Max(minWidth,availableWidth)/2;
			
			mRecentList.SuspendLayout();

			mRecentList.Left = left;
			mRecentList.Top = top;
			mRecentList.Width = podWidth;
			mRecentList.Height = height;
			mRecentList.ResumeLayout(true);

			mTaskList.SuspendLayout();
			mTaskList.Left = mRecentList.Right + mInnerMargin;
			mTaskList.Top = top;
			mTaskList.Width = podWidth;
			mTaskList.Height = height;
			mTaskList.ResumeLayout(true);

			int newsWidth = mTaskList.Right - mRecentList.Left;
			newsWidth = Math.Max(newsWidth,mNews.MinimumSize.Width);

			mNews.SuspendLayout();
			mNews.Left = left;
			mNews.Top = top + height + mInnerMargin;
			mNews.Width = newsWidth;
			mNews.ResumeLayout(true);
			mNews.Invalidate();

			int right = mNews.Right;
			right = Math.Max(mTaskList.Right, right);

			int bottom = mNews.Bottom + mBottomMargin;
			AutoScrollMinSize = new Size(right, bottom);

			base.OnLayout(e);
		}

		/// <summary>
		/// With GradientTop set, fills a vertical white-to-background gradient strip across the top
		/// of the client area, mTopMargin − 5 pixels tall (5 pixels by default).
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);

			if (mGradientTop) {
				Color color1 = Color.White;
                Color color2 = Color.FromArgb (153, 153, 157);
				System.Drawing.Drawing2D.LinearGradientMode m = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
				Rectangle r = this.ClientRectangle;
				r.Height = mTopMargin - 5;
				using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush (r, color1, color2, m)) {
					e.Graphics.FillRectangle (b, r);
				}
			}
		}

	}

	/// <summary>
	/// Static wrappers that look up messages scoped to this type through StringManager; being
	/// abstract, it is never instantiated.
	/// </summary>
	internal abstract class StringResources : StringManager {
		/// <summary>
		/// Gets the message of the id.
		/// Returns the string s if there is no message catalog or the message could not be found.
		/// </summary>
		/// <param name="id">The unique identifier of the desired message.</param>
		/// <param name="s">The default message, in English.</param>
		/// <returns>The localized message, if available; otherwise, the default string <paramref name="s"/>.</returns>
		/// <seealso cref="GetSL(int, string)"/>
		public static string Get(int id, string s) {
			return StringManager.Get(typeof(StringResources), id, s);
		}
		/// <summary>
		/// Gets the message of the id, for a specific list of languages, in order of precedence.
		/// Returns the string s if there is no message catalog or the message could not be found.
		/// </summary>
		/// <param name="langs">A list of languages, in order of precedence.</param>
		/// <param name="id">The unique identifier of the desired message.</param>
		/// <param name="s">The default message, in English.</param>
		/// <returns>The localized message, if available; otherwise, the default string <paramref name="s"/>.</returns>
		/// <seealso cref="GetSL(int, string)"/>
		public static string Get(StringList langs, int id, string s) {
			return StringManager.Get(langs, typeof(StringResources), id, s);
		}
		/// <summary>
		/// Gets the message of the id and adds a localization string note.
		/// Returns the string s if there is no message catalog or the message could not be found.
		/// </summary>
		/// <param name="id">The unique identifier of the desired message.</param>
		/// <param name="s">The default message, in English.</param>
		/// <returns>The localized message, if available; otherwise, the default string <paramref name="s"/>.</returns>
		/// <seealso cref="Get(int, string)"/>
		public static string GetSL(int id, string s) {
			return StringManager.GetSL(typeof(StringResources), id, s);
		}
	}

}
