using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
    public class Command
    {
        public Image Image { get; set; }
        public string ToolTipText { get; set; }
        /// <summary>The menu title, with '&amp;' before its access key.</summary>
        public string MenuTitle { get; set; }
        /// <summary>Text that a cell shows in place of the menu title; null unless set.</summary>
        public string Caption { get; set; }
        public object DefaultArgument { get; set; }
    }

    public class FileOpenCommand : Command
    {
        public FileOpenCommand() { MenuTitle = "&Open..."; }
    }

    /// <summary>Opens the recent project whose Url is the argument.</summary>
    public class FileOpenRecentFileCommand : Command
    {
    }

    /// <summary>Opens the Url that is the argument in the web browser.</summary>
    public class ViewOpenSelectionInBrowserCommand : Command
    {
    }

    public class ViewRefreshCommand : Command
    {
        public ViewRefreshCommand() { MenuTitle = "&Refresh"; }
    }

    public class ViewOpenStartPageCommand : Command
    {
        public ViewOpenStartPageCommand() { MenuTitle = "&Start Page"; }
    }

    /// <summary>
    /// A command on its way to a handler. In an update pass (InUpdate) the handler only sets
    /// Enabled; otherwise it runs the command.
    /// </summary>
    public class CommandContext
    {
        public CommandContext(Command command)
        {
            Command = command;
            Argument = command.DefaultArgument;
        }

        public Command Command { get; private set; }
        public object Argument { get; set; }
        public bool InUpdate { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>A control that handles commands: PaneView and the main window.</summary>
    public interface ICommandHandler
    {
        /// <summary>True when the command is handled.</summary>
        bool OnCommand(CommandContext cc);
    }

    public static class CommandRouter
    {
        /// <summary>
        /// Offers the command to the control and then to each of its parents; the first handler
        /// that returns true has handled it.
        /// </summary>
        public static bool Route(Control source, CommandContext cc)
        {
            for (Control c = source; c != null; c = c.Parent)
            {
                ICommandHandler handler = c as ICommandHandler;
                if (handler != null && handler.OnCommand(cc))
                    return true;
            }
            return false;
        }

        /// <summary>The editor that holds the control, else null.</summary>
        public static Editor FindEditor(Control control)
        {
            for (Control c = control; c != null; c = c.Parent)
            {
                if (c is Editor)
                    return (Editor)c;
            }
            return null;
        }
    }
}
