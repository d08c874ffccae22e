using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
    public class ExternalImageManager
    {
        public static readonly ExternalImageManager Shared = new ExternalImageManager();

        /// <summary>
        /// A resources: URL names one of the program's own resources, such as
        /// resources:Images/NewsIcon.bmp; any other URL a file. Null when it can't be loaded,
        /// unless throwOnError.
        /// </summary>
        public Image GetImage(IUrl url, bool throwOnError)
        {
            const string scheme = "resources:";
            string name = url.ToString();
            try
            {
                if (name.StartsWith(scheme, StringComparison.Ordinal))
                    return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(name.Substring(scheme.Length)));
                return Image.FromFile(url.ToUrl().ToUIString());
            }
            catch (Exception) when (!throwOnError)
            {
                return null;
            }
        }

        /// <summary>A 16 px image of the icon that the system gives the file, else null.</summary>
        public Image GetSmallImageForExtension(Url url)
        {
            string path = url.ToUIString();
            if (!File.Exists(path))
                return null;
            using (Icon icon = Icon.ExtractAssociatedIcon(path))
            using (Bitmap large = icon.ToBitmap())
            {
                return new Bitmap(large, 16, 16);
            }
        }
    }

    public static class ComponentLoader
    {
        /// <summary>
        /// Creates the first public IFlashPlayer type of the assembly that the app setting
        /// FlashPlayer names; throws when there is none.
        /// </summary>
        public static IFlashPlayer TryLoadFlashPlayer()
        {
            string path = GlobalVariables.AppSettings["FlashPlayer"];
            foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes())
            {
                if (typeof(IFlashPlayer).IsAssignableFrom(type))
                    return (IFlashPlayer)Activator.CreateInstance(type);
            }
            throw new TypeLoadException("No Flash player in " + path);
        }
    }

    public static class Win32Wrapper
    {
        /// <summary>Shows the control without taking the focus.</summary>
        public static void ShowControlWithoutActivation(Control control)
        {
            // Making a child control visible does not activate it; no user32 under Mono.
            control.Visible = true;
        }

        /// <summary>The control's top-level control, such as its form; null when it has none.</summary>
        public static Control GetTopLevelControl(this Control control)
        {
            return control.TopLevelControl;
        }
    }
}
