using System;
using System.Collections.Generic;
using System.IO;

namespace TELTATRO.CoreKit
{
    /// <summary>
    /// A URL: absolute (http:, file:, resources: ...) or a local path, which is kept as a file: URL.
    /// </summary>
    public interface IUrl
    {
        /// <summary>The file name, unescaped.</summary>
        string Name { get; }

        /// <summary>A copy that the caller may change.</summary>
        Url ToUrl();
    }

    public class Url : IUrl
    {
        private string mUrl;

        public Url(string url)
        {
            // A scheme is two or more characters before a colon, so "C:\x" stays a path.
            int colon = url.IndexOf(':');
            if (url.Length == 0 || (colon > 1 && url.IndexOfAny(new char[] { '/', '\\' }, 0, colon) < 0))
                mUrl = url;
            else
                mUrl = new Uri(Path.GetFullPath(url)).AbsoluteUri;
        }

        /// <summary>The window a browser opens the URL in, such as "_blank".</summary>
        public string Target { get; set; }

        public string Name
        {
            get { return Uri.UnescapeDataString(GetFileName()); }
        }

        public Url ToUrl()
        {
            return (Url)MemberwiseClone();
        }

        /// <summary>The last part of the path.</summary>
        public string GetFileName()
        {
            return mUrl.Substring(mUrl.LastIndexOf('/') + 1);
        }

        public void SetFileName(string name)
        {
            mUrl = mUrl.Substring(0, mUrl.LastIndexOf('/') + 1) + name;
        }

        /// <summary>The local path for a file, else the URL.</summary>
        public string ToUIString()
        {
            return mUrl.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(mUrl).LocalPath : mUrl;
        }

        public override string ToString()
        {
            return mUrl;
        }
    }

    public class UrlList : List<Url>
    {
        public UrlList Duplicate()
        {
            UrlList copy = new UrlList();
            copy.AddRange(this);
            return copy;
        }
    }
}
