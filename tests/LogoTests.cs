/*
 * Tests the logo movie on the news panel of the start page. When the FlashPlayer setting names a
 * player assembly, the panel gets a movie player placed over its logo, and the player stops and
 * hides once the news download ends. Without that setting the panel keeps a plain 32 by 32 logo
 * and has no child controls.
 */
using System;
using System.IO;
using TELTATRO.CoreKit;
using TELTATRO.StartPageKit;
using Xunit;

namespace StartPageKit.Tests
{
    public class LogoTests : IDisposable
    {
        public void Dispose()
        {
            // AppSettings is process-wide static state, so both keys are cleared after each test;
            // a leftover FlashPlayer value would give the player-less test a player.
            GlobalVariables.AppSettings["FlashPlayer"] = null;
            GlobalVariables.AppSettings["NewsUrl"] = null;
        }

        static NewsPodRoundCornerCellControl News(MainWindow window)
        {
            // Index 2 is the third pod of the view, which ProgramTests show is the news panel.
            return (NewsPodRoundCornerCellControl)Ui.View(window).Controls[2];
        }

        [Fact]
        public void TheLogoMoviePlaysInTheLogoSlotWhileNewsLoadsThenStops()
        {
            string dir = Ui.NewUserFolder();
            // An empty but well-formed feed gives the download something to finish on, and that
            // ending is what stops the movie.
            File.WriteAllText(Path.Combine(dir, "feed.xml"), "<News/>");
            GlobalVariables.AppSettings["NewsUrl"] = Path.Combine(dir, "feed.xml");
            GlobalVariables.AppSettings["FlashPlayer"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StubFlashPlayer.dll");
            using (MainWindow window = Ui.Open())
            {
                StubFlashPlayer.StubFlashPlayer player = (StubFlashPlayer.StubFlashPlayer)News(window).LogoMoviePlayer;
                Assert.True(player.IsPlaying && player.Visible);
                Assert.Equal(15, player.Left);
                Assert.Equal(News(window).Logo.Size, player.Size);

                // This waits up to 10 seconds for the download to end and the movie to stop.
                Ui.WaitFor(() => !player.IsPlaying, 10);
                Assert.False(player.Visible);
            }
        }

        [Fact]
        public void WithoutAPlayerThePanelKeepsItsIcon()
        {
            Ui.NewUserFolder();
            using (MainWindow window = Ui.Open())
            {
                Assert.Null(News(window).LogoMoviePlayer);
                Assert.Empty(News(window).Controls);
                Assert.Equal(new System.Drawing.Size(32, 32), News(window).Logo.Size);
            }
        }
    }
}
