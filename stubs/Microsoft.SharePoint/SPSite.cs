// Stand-in for SharePoint's server object model, not SharePoint: a site collection is a folder of the farm,
// holding one web, its root.
using System;
using System.IO;
using System.Linq;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    public class SPSite : IDisposable
    {
        private readonly string serverRelativeUrl;

        public SPSite(string url)
        {
            this.serverRelativeUrl = "/" + FarmFolder.ServerRelative(url, "/").Split('/', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
        }

        public SPWeb RootWeb
        {
            get { return new SPWeb(this, serverRelativeUrl); }
        }

        public SPWebApplication WebApplication
        {
            get { return new SPWebApplication(); }
        }

        public SPWeb OpenWeb()
        {
            // Always returns the root web, whereas SharePoint's OpenWeb() opens the web that the
            // site URL names.
            return RootWeb;
        }

        /// <summary>
        /// Frees nothing, whereas SharePoint's Dispose releases the site's unmanaged resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SPWeb : IDisposable
    {
        private readonly string serverRelativeUrl;

        internal SPWeb(SPSite site, string serverRelativeUrl)
        {
            this.Site = site;
            this.serverRelativeUrl = serverRelativeUrl;
        }

        public SPSite Site { get; private set; }

        /// <summary>
        /// Has no effect here. SharePoint checks it when updates are made during a GET request.
        /// </summary>
        public bool AllowUnsafeUpdates { get; set; }

        public SPList GetList(string url)
        {
            string path = PathOf(url);
            if (!Directory.Exists(path))
            {
                throw new FileNotFoundException("No list at " + url, path);
            }
            return new SPList(this, path);
        }

        public SPFolder GetFolder(string url)
        {
            // Nothing checks that the folder exists. SharePoint returns an object whose Exists is
            // false, a property this stub lacks.
            return new SPFolder(this, PathOf(url));
        }

        public SPFile GetFile(string url)
        {
            return new SPFile(this, PathOf(url));
        }

        public void Dispose()
        {
        }

        internal string PathOf(string url)
        {
            return FarmFolder.PathOf(FarmFolder.ServerRelative(url, serverRelativeUrl));
        }

        internal string RelativeUrl(string path)
        {
            return FarmFolder.RelativeUrl(PathOf(serverRelativeUrl), path);
        }
    }

    public static class SPSecurity
    {
        // The stand-in has no accounts: the code runs as its caller.
        public static void RunWithElevatedPrivileges(Action code)
        {
            code();
        }
    }
}
