/*
 * Tests the recent projects pod and the tasks that open files. SaveRecent writes real project
 * files and a recent list, oldest first, in a fresh user folder. The window shows that list newest
 * first, capped at seven entries. Opening a file moves it to the end of the saved list and to the
 * top of the pod, and runs a "Loaded" caption animation. A second animation ends the first, and
 * clicking the placeholder of an empty list does nothing.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.StartPageKit;
using Xunit;

namespace StartPageKit.Tests
{
    public class RecentTests
    {
        /// <summary>Makes the project files and saves them as the recent list, oldest first.</summary>
        static string[] SaveRecent(params string[] names)
        {
            // The recent list file lives under the folder that NewNewUserFolder makes the user
            // folder, so each call starts with no list.
            string dir = Ui.NewUserFolder();
            string[] paths = names.Select(n => Path.Combine(dir, n)).ToArray();
            // Each entry gets an empty file on disk, so every listed path names an existing file.
            foreach (string path in paths)
                File.WriteAllText(path, "");
            // The list's folder may not exist yet in a fresh user folder, so it is created before
            // writing.
            Directory.CreateDirectory(Path.GetDirectoryName(MainWindow.RecentListFile));
            File.WriteAllLines(MainWindow.RecentListFile, paths.Select(p => new Url(p).ToString()));
            return paths;
        }

        [Fact]
        public void RecentPanelShowsTheSavedListNewestFirstAtMostSeven()
        {
            // With nine entries the pod should show 9.tt down to 3.tt, and drop 1.tt and 2.tt.
            string[] paths = SaveRecent("1.tt", "2.tt", "3.tt", "4.tt", "5.tt", "6.tt", "7.tt", "8.tt", "9.tt");
            using (MainWindow window = Ui.Open())
            {
                ControlCellCollection cells = Ui.View(window).RecentList.Cells;
                Assert.Equal(paths.Reverse().Take(7), cells.Select(c => c.Text));
                Assert.Equal(7, Ui.View(window).RecentList.DisplayCells.Count);
                Assert.All(cells, c => Assert.NotNull(c.Image));
                // The tooltip of the top cell is the full path of the newest file, 9.tt.
                Assert.Equal(paths[8], cells[0].ToolTipText);
            }
        }

        [Fact]
        public void ClickingARecentEntryOpensItAsTheNewest()
        {
            string[] paths = SaveRecent("old.tt", "new.tt");
            using (MainWindow window = Ui.Open())
            {
                RoundCornerCellControl recent = Ui.View(window).RecentList;
                // The pod lists newest first, so Cells[1] is old.tt.
                Ui.Click(recent, recent.Cells[1]);

                // The clicked file becomes the last line of the saved list, which is its newest
                // end.
                Assert.Equal(paths[0], File.ReadAllLines(MainWindow.RecentListFile).Select(l => new Url(l).ToUIString()).Last());
                Assert.Equal(paths[0], recent.Cells[0].Text);
                Assert.Equal("Loaded old.tt", recent.Text);
            }
        }

        [Fact]
        public void HoveringAnEntryMakesItHotWithItsCursor()
        {
            SaveRecent("a.tt", "b.tt");
            using (MainWindow window = Ui.Open())
            {
                RoundCornerCellControl recent = Ui.View(window).RecentList;
                ControlCell cell = recent.Cells[1];
                // The point lies 2 pixels inside the second cell, so only that cell should turn
                // hot.
                Ui.Raise(recent, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, cell.X + 2, cell.Y + 2, 0));

                Assert.Equal(new[] { CellState.Normal, CellState.Hot }, recent.Cells.Select(c => c.State).ToArray());
                Assert.Equal(Cursors.Hand, recent.Cursor);
            }
        }

        [Fact]
        public void TheOpenTaskOpensTheFileChosenInTheDialog()
        {
            // The file exists but the list is removed, so the pod starts with its placeholder;
            // after the dialog, the chosen file must be its only entry.
            string path = SaveRecent("chosen.tt")[0];
            File.Delete(MainWindow.RecentListFile);
            using (MainWindow window = Ui.Open())
            using (Timer answer = new Timer())
            {
                // Answers the file dialog once it is open: types the path and presses Open.
                answer.Interval = 500;
                // A Forms timer ticks on the UI thread, so it still fires while the modal file
                // dialog runs its own message loop inside the click below.
                answer.Tick += delegate
                {
                    // Any open form other than the main window is taken as the dialog; until it
                    // appears, the tick just returns and tries again later.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != window);
                    if (dialog == null)
                        return;
                    // Stopping first keeps the timer from handling the dialog twice.
                    answer.Stop();
                    // The editable drop-down combo box is taken as the file name box; the accept
                    // button then confirms it.
                    Descendants(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    ((Button)dialog.AcceptButton).PerformClick();
                };
                answer.Start();

                // The second pod holds the tasks, and its first task is Open.
                RoundCornerCellControl tasks = (RoundCornerCellControl)Ui.View(window).Controls[1];
                Assert.Equal("Open...", tasks.Cells[0].Text);
                // This call returns only after the dialog has been answered and closed.
                Ui.Click(tasks, tasks.Cells[0]);

                Assert.Equal(new[] { path }, Ui.View(window).RecentList.Cells.Select(c => c.Text));
            }
        }

        /// <summary>
        /// Walks the control tree depth first, listing each control before its children.
        /// </summary>
        static Control[] Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c))).ToArray();
        }

        [Fact]
        public void AnEmptyListShowsAPlaceholderThatOpensNothing()
        {
            Ui.NewUserFolder();
            using (MainWindow window = Ui.Open())
            {
                RoundCornerCellControl recent = Ui.View(window).RecentList;
                ControlCell placeholder = recent.Cells.Single();
                Assert.Equal("(The recent project list is empty)", placeholder.Text);

                // Clicking the placeholder writes no list file and leaves the caption at its
                // default title, so no animation starts.
                Ui.Click(recent, placeholder);
                Assert.False(File.Exists(MainWindow.RecentListFile));
                Assert.Equal("Open an Existing Project", recent.Text);
            }
        }

        [Fact]
        public void ATaskShowsItsCaptionElseItsMenuTitle()
        {
            StartPagePaneView view = new StartPagePaneView();
            // A command with no Caption takes its menu title, which for this command is "Refresh".
            Assert.Equal("Refresh", view.AddTask(new ViewRefreshCommand()).Text);
            Assert.Equal("Open a course", view.AddTask(new FileOpenCommand { Caption = "Open a course" }).Text);
        }

        [Fact]
        public void ASecondLoadedAnimationEndsTheFirst()
        {
            StartPagePaneView view = new StartPagePaneView();
            RoundCornerCellControl recent = view.RecentList;
            // The caption text and both colours are captured before any animation.
            var before = new { recent.Text, recent.CaptionColorStart, recent.CaptionColorEnd };

            view.StartLoadedAnimation(new Url("/p/a.tt"));
            Assert.Equal("Loaded a.tt", recent.Text);
            // While the animation runs, the start colour has moved to the old end colour.
            Assert.Equal(before.CaptionColorEnd, recent.CaptionColorStart);

            view.StartLoadedAnimation(new Url("/p/b.tt"));
            // After the second call all three values are back to the captured ones, so the first
            // animation is no longer in effect.
            Assert.Equal(before, new { recent.Text, recent.CaptionColorStart, recent.CaptionColorEnd });
        }
    }
}
