using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.StartPageKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StartPageKit.Tests
{
    /// <summary>Test helpers: a message loop to wait in, pointer events, and a fresh user folder.</summary>
    static class Ui
    {
        public static void WaitFor(Func<bool> condition, int seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Pumps the message loop for a while.</summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            WaitFor(() => DateTime.Now >= end);
        }

        /// <summary>Moves the pointer onto the cell and clicks it.</summary>
        public static void Click(Control control, ControlCell cell)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0);
            Raise(control, "OnMouseMove", e);
            Raise(control, "OnMouseClick", e);
        }

        public static void Raise(Control control, string name, EventArgs e)
        {
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>A new empty folder that is also the user's application-data folder.</summary>
        public static string NewUserFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "startpage-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            return dir;
        }

        /// <summary>Shows the main window and waits until it is open.</summary>
        public static MainWindow Open()
        {
            MainWindow window = new MainWindow();
            window.Show();
            Pump(300);
            return window;
        }

        public static StartPagePaneView View(MainWindow window)
        {
            return (StartPagePaneView)window.StartPage.StartPageView;
        }
    }
}
