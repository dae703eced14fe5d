// Stand-in for SharePoint's server object model, not SharePoint: the farm is the folder that SPFARM names.
using System;
using System.IO;
using System.Linq;

namespace Microsoft.SharePoint
{
    internal static class FarmFolder
    {
        public const string DateFormat = "yyyy-MM-ddTHH:mm:ssZ";

        public static string Root
        {
            get { return Environment.GetEnvironmentVariable("SPFARM") ?? throw new InvalidOperationException("SPFARM names no farm folder"); }
        }

        // An absolute URL loses its host; a server-relative one stays; any other is relative to webUrl.
        public static string ServerRelative(string url, string webUrl)
        {
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                int path = url.IndexOf('/', scheme + 3);
                return path < 0 ? "/" : url.Substring(path);
            }
            return url.StartsWith("/") ? url : webUrl.TrimEnd('/') + "/" + url;
        }

        // URLs are not case-sensitive: each part takes the name of the entry that stands under it.
        public static string PathOf(string serverRelativeUrl)
        {
            string path = Root;
            foreach (string part in serverRelativeUrl.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                string entry = Directory.Exists(path) ? Directory.EnumerateFileSystemEntries(path)
                    .FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) : null;
                path = entry ?? Path.Combine(path, part);
            }
            return path;
        }

        public static string UrlOf(string path)
        {
            return "/" + RelativeUrl(Root, path);
        }

        public static string RelativeUrl(string fromPath, string path)
        {
            string relative = Path.GetRelativePath(fromPath, path).Replace(Path.DirectorySeparatorChar, '/');
            return relative == "." ? "" : relative;
        }
    }
}
