using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Threading;

namespace TELTATRO.CoreKit
{
    public static class GlobalVariables
    {
        /// <summary>
        /// The app settings (App.config), read once into a copy that the program may change.
        /// </summary>
        public static readonly NameValueCollection AppSettings = new NameValueCollection(ConfigurationManager.AppSettings);

        /// <summary>Whether the Flash player that the app setting FlashPlayer names is there.</summary>
        public static bool IsFlashInstalled
        {
            get { return File.Exists(AppSettings["FlashPlayer"]); }
        }

        /// <summary>A short sleep that lets a low-priority worker yield to the UI.</summary>
        public static void SlowDown()
        {
            Thread.Sleep(50);
        }
    }

    /// <summary>The product brands; each has its own caption colours.</summary>
    public enum Brand
    {
        Default, Evvivia, MelbeZa, DrameLia, Jalroro, Brilatia, Meltelin, BIT, Rentaria, QuaveTro
    }

    public static class Branding
    {
        /// <summary>The brand that the app setting Brand names, else Default.</summary>
        public static Brand Name
        {
            get
            {
                Brand brand;
                Enum.TryParse(GlobalVariables.AppSettings["Brand"], out brand);
                return brand;
            }
        }
    }
}
