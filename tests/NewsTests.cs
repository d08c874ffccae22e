/*
 * Tests the news panel of the start page against feeds written to a fresh folder that NewsUrl
 * points at. The tests cover the headlines shown after a download, the disabled notice after a
 * failure and the F5 refresh that follows, a headline click handing its link to the program named
 * by the Browser setting, and the choice of feed by UI language. Some tests build a
 * StartPagePaneView with no window, to load or paint news directly. The constructor and Dispose
 * pin and then restore the culture and settings, because both are process-wide.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.StartPageKit;
using Xunit;

namespace StartPageKit.Tests
{
    public class NewsTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor, so the folder exists and is the user
        /// folder before NewsUrl is built from it. xUnit makes a new instance for each test, so
        /// each test gets its own folder.
        /// </summary>
        string mDir = Ui.NewUserFolder();

        public NewsTests()
        {
            // The expected panel texts are English, so the UI culture is pinned to "en" here. The
            // language theory overrides this value.
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en");
            GlobalVariables.AppSettings["NewsUrl"] = Path.Combine(mDir, "feed.xml");
        }

        public void Dispose()
        {
            CultureInfo.DefaultThreadCurrentUICulture = null;
            GlobalVariables.AppSettings["NewsUrl"] = null;
            GlobalVariables.AppSettings["Browser"] = null;
        }

        /// <summary>Writes a feed with a headline a caption, each linking to http://news/caption.</summary>
        void WriteFeed(string name, params string[] captions)
        {
            // Captions go into the XML unescaped, so they must be plain words. For example, "one"
            // becomes a Headline whose Href ends in one, with Caption one and Body "About one".
            File.WriteAllText(Path.Combine(mDir, name), "<News>" + string.Concat(captions.Select(c =>
                "<Headline Href='http://news/" + c + "'><Caption>" + c + "</Caption><Body>About " + c + "</Body></Headline>")) + "</News>");
        }

        static RoundCornerCellControl News(MainWindow window)
        {
            return (RoundCornerCellControl)Ui.View(window).Controls[2];
        }

        static string[] Headlines(MainWindow window)
        {
            // Only enabled cells count as headlines, so while the disabled notice is showing this
            // returns an empty array.
            return News(window).DisplayCells.Where(c => c.Enabled).Select(c => c.Text).ToArray();
        }

        static void WaitForNotice(MainWindow window)
        {
            // The text must match exactly, including its trailing space.
            Ui.WaitFor(() => News(window).DisplayCells[0].Text == "No Internet Connection or blocked by firewall ");
            // Single fails if any other cell is shown, so the notice must stand alone and be
            // disabled.
            Assert.False(News(window).DisplayCells.Single().Enabled);
        }

        [Fact]
        public void HeadlinesFromTheFeedShowOnceDownloaded()
        {
            WriteFeed("feed.xml", "one", "two", "three");
            using (MainWindow window = Ui.Open())
            {
                Ui.WaitFor(() => Headlines(window).Length == 3);
                Assert.Equal(new[] { "one", "two", "three" }, Headlines(window));
                Assert.Equal("About one", ((NewsItemControlCell)News(window).Cells[0]).BodyText);
            }
        }

        [Fact]
        public void AFailedDownloadShowsTheNoticeAndF5Retries()
        {
            // No feed has been written yet, so the first download fails.
            using (MainWindow window = Ui.Open())
            {
                Assert.Equal("Connecting to Fabrikam...", News(window).DisplayCells.Single().Text);
                WaitForNotice(window);

                WriteFeed("feed.xml", "back");
                // The refresh command is the first item of the first top-level menu.
                ToolStripMenuItem refresh = (ToolStripMenuItem)((ToolStripMenuItem)window.MainMenuStrip.Items[0]).DropDownItems[0];
                Assert.True(refresh.Enabled);
                Assert.Equal(Keys.F5, refresh.ShortcutKeys);
                // PerformClick runs the handler directly; the F5 key itself is checked only
                // through ShortcutKeys.
                refresh.PerformClick();
                Ui.WaitFor(() => Headlines(window).Length == 1);
            }
        }

        [Fact]
        public void ClickingAHeadlineGivesItsLinkToTheBrowser()
        {
            string log = Path.Combine(mDir, "browser.log");
            // The browser program writes the link it receives to the file named by this variable.
            // The wait below expects that link followed by a newline.
            Environment.SetEnvironmentVariable("BROWSER_LOG", log);
            // This path leads four levels up from the test output folder.
            GlobalVariables.AppSettings["Browser"] = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/browser/browser"));
            WriteFeed("feed.xml", "story");
            using (MainWindow window = Ui.Open())
            {
                Ui.WaitFor(() => Headlines(window).Length == 1);
                Ui.Click(News(window), News(window).Cells[0]);
                Ui.WaitFor(() => File.Exists(log) && File.ReadAllText(log) == "http://news/story\n");
            }
        }

        /// <summary>
        /// With "de" and only feed.xml, the download still succeeds, so a missing German feed falls
        /// back to the English name. With "en" and only feed.xml_de, it fails, so English never
        /// reads another language's feed.
        /// </summary>
        [Theory]
        [InlineData("de", "feed.xml", false)]
        [InlineData("en", "feed.xml_de", true)]
        public void OnlyAnotherLanguageFallsBackToEnglish(string language, string feed, bool fails)
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(language);
            WriteFeed(feed, "news");
            using (MainWindow window = Ui.Open())
            {
                if (fails)
                    WaitForNotice(window);
                else
                    Ui.WaitFor(() => Headlines(window).Length == 1);
            }
        }

        [Fact]
        public void AHeadlineWithoutCaptionBodyOrHrefShowsEmpty()
        {
            // With no window, LoadNews is called directly on the XML, so nothing waits on a
            // download.
            StartPagePaneView view = new StartPagePaneView();
            XmlDocument doc = new XmlDocument();
            // The Other element yields no cell, and a Headline with no children and no Href still
            // yields one cell, with every field empty.
            doc.LoadXml("<News><Other/><Headline/></News>");
            view.LoadNews(doc);

            NewsItemControlCell cell = (NewsItemControlCell)((RoundCornerCellControl)view.Controls[2]).Cells.Single();
            Assert.Equal(new[] { "", "" }, new[] { cell.Text, cell.BodyText });
            Assert.Equal("", cell.Command.DefaultArgument.ToString());
        }

        [Fact]
        public void AHotHeadlineWithOnlyAHotImagePaints()
        {
            StartPagePaneView view = new StartPagePaneView();
            // Null is passed as the last argument and only HotImage is set, so the hot image is
            // the only image the cell has.
            NewsItemControlCell cell = view.AddNewsItem("news", "About news", null);
            cell.HotImage = new Bitmap(16, 16);
            cell.State = CellState.Hot;
            // Painting goes into an offscreen bitmap; the test passes if OnPaint throws nothing.
            using (Bitmap bitmap = new Bitmap(300, 200))
            using (Graphics g = Graphics.FromImage(bitmap))
                Ui.Raise(view.Controls[2], "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 300, 200)));
        }

        [Fact]
        public void AReloadKeepsTheLoadedHeadlinesWhileItRuns()
        {
            WriteFeed("feed.xml", "kept");
            using (MainWindow window = Ui.Open())
            {
                Ui.WaitFor(() => Headlines(window).Length == 1);
                // With the feed deleted, the reload started below will fail.
                File.Delete(Path.Combine(mDir, "feed.xml"));
                // StartDownload returns before the download ends, so the old headline is still
                // shown at this point. It is replaced by the notice only when the failure arrives.
                Ui.View(window).StartDownload();
                Assert.Equal(new[] { "kept" }, Headlines(window));
                WaitForNotice(window);
            }
        }
    }
}
