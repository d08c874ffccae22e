/*
 * Tests the start page shell and its layout. The main window opens an unsaveable start page whose
 * view holds three pods: two side by side on top and the news pod below them. Caption colours
 * depend on the Brand setting. The view is added once to the editor body whether or not panes are
 * used. The two top pods share the available width but never shrink below a minimum.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.StartPageKit;
using Xunit;

namespace StartPageKit.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void MainWindowOpensTheStartPageWithItsThreePanels()
        {
            // A fresh user folder means no recent list or settings are left over from other tests.
            Ui.NewUserFolder();
            using (MainWindow window = Ui.Open())
            {
                StartPage page = window.StartPage;
                Assert.Equal("Start Page", window.Text);
                Assert.False(page.CanSave || page.CanSaveAs || page.CanSaveTo);

                Control.ControlCollection pods = Ui.View(window).Controls;
                Assert.Equal(new[] { "Open an Existing Project", "Getting Started", "News and Updates" },
                    new[] { pods[0].Text, pods[1].Text, pods[2].Text });
                // Equal tops and a gap after the first pod's right edge put the first two pods
                // side by side; the news pod starts below them.
                Assert.Equal(pods[0].Top, pods[1].Top);
                Assert.True(pods[1].Left > pods[0].Right);
                Assert.True(pods[2].Top > pods[0].Bottom);
            }
        }

        [Theory]
        [InlineData(null, 0xBF, 0xD6, 0x2F)]
        [InlineData("Evvivia", 110, 207, 229)]
        [InlineData("Brilatia", 255, 177, 100)]
        public void CaptionColoursFollowTheBrandSetting(string brand, int r, int g, int b)
        {
            // The colour is read when a RoundCornerCellControl is constructed, so Brand must be
            // set before the new control below. It is reset in finally because AppSettings is
            // shared by all tests.
            GlobalVariables.AppSettings["Brand"] = brand;
            try
            {
                Assert.Equal(Color.FromArgb(r, g, b), new RoundCornerCellControl().CaptionColorStart);
            }
            finally
            {
                GlobalVariables.AppSettings["Brand"] = null;
            }
        }

        /// <summary>
        /// Overriding CanUsePanes to true sends Init down the paned branch.
        /// </summary>
        class PanedStartPage : StartPage
        {
            public override bool CanUsePanes
            {
                get { return true; }
            }
        }

        [Fact]
        public void TheViewJoinsTheEditorBodyOnceWithOrWithoutPanes()
        {
            foreach (StartPage page in new[] { new StartPage(), new PanedStartPage() })
            {
                page.Init();
                // The sequence comparison requires EditorBody to hold exactly one control, the
                // view itself.
                Assert.Equal(new[] { page.StartPageView }, page.EditorBody.Controls.Cast<object>());
                Assert.Equal(DockStyle.Fill, ((Control)page.StartPageView).Dock);
            }
        }

        /// <summary>
        /// At a client width of 1000 each top pod is 477 wide. At 300 each stays at 225, which is
        /// wider than the form allows for two, so the pods run past the client area rather than
        /// shrink.
        /// </summary>
        [Theory]
        [InlineData(1000, 477)]
        [InlineData(300, 225)]
        public void TopPodsShareTheWidthButKeepTheirMinimum(int clientWidth, int podWidth)
        {
            using (Form form = new Form())
            {
                StartPagePaneView view = new StartPagePaneView();
                view.Dock = DockStyle.Fill;
                form.ClientSize = new Size(clientWidth, 900);
                form.Controls.Add(view);
                form.Show();
                // Pumping lets the docked view lay out after Show before the widths are read.
                Ui.Pump(100);

                Control.ControlCollection pods = view.Controls;
                Assert.Equal(new[] { podWidth, podWidth }, new[] { pods[0].Width, pods[1].Width });
                // The news pod spans from the left edge of the first top pod to the right edge of
                // the second.
                Assert.Equal(pods[1].Right - pods[0].Left, pods[2].Width);
            }
        }
    }
}
