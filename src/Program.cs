/*
 * Turns on visual styles, then runs the main window's message loop until the window closes.
 */
using System;
using System.Windows.Forms;

namespace TELTATRO.StartPageKit
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainWindow());
        }
    }
}
