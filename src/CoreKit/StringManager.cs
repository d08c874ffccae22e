using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace TELTATRO.CoreKit
{
    /// <summary>A list of strings, such as language codes in order of precedence.</summary>
    public class StringList : List<string>
    {
    }

    /// <summary>
    /// Messages by id from a type's catalog: the .NET resources named after the type, one set a
    /// language. Without a catalog, or a message in it, the given English text is used.
    /// </summary>
    public abstract class StringManager
    {
        public static string Get(Type type, int id, string s)
        {
            return Get(GetLanguages(), type, id, s);
        }

        public static string Get(StringList langs, Type type, int id, string s)
        {
            ResourceManager rm = new ResourceManager(type.FullName, type.Assembly);
            foreach (string lang in langs)
            {
                ResourceSet set = rm.GetResourceSet(new CultureInfo(lang), true, false);
                string message = set == null ? null : set.GetString(id.ToString());
                if (message != null)
                    return message;
            }
            return s;
        }

        public static string GetSL(Type type, int id, string s)
        {
            return Get(type, id, s);
        }

        /// <summary>The UI culture's language first, then "en".</summary>
        public static StringList GetLanguages()
        {
            StringList langs = new StringList();
            CultureInfo ui = CultureInfo.CurrentUICulture;
            // The invariant culture names no language.
            if (ui.Name.Length > 0)
                langs.Add(ui.TwoLetterISOLanguageName);
            if (!langs.Contains("en"))
                langs.Add("en");
            return langs;
        }
    }

    public static class StringHelpers
    {
        /// <summary>Drops the '&amp;' that marks a menu title's access key; "&amp;&amp;" stays a plain '&amp;'.</summary>
        public static string RemoveAccessKey(string title)
        {
            return title.Replace("&&", "\0").Replace("&", "").Replace("\0", "&");
        }
    }
}
