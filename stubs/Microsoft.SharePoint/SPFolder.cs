// Stand-in for SharePoint's server object model, not SharePoint: a folder is a folder of the farm,
// and a file is the file of a list item.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.SharePoint
{
    public class SPFolder
    {
        private readonly SPWeb web;
        private readonly string path;

        internal SPFolder(SPWeb web, string path)
        {
            this.web = web;
            this.path = path;
        }

        public string Name
        {
            get { return Path.GetFileName(path); }
        }

        public string Url
        {
            get { return web.RelativeUrl(path); }
        }

        public string ServerRelativeUrl
        {
            get { return FarmFolder.UrlOf(path); }
        }

        public List<SPFolder> SubFolders
        {
            get { return Directory.GetDirectories(path).Select(folder => new SPFolder(web, folder)).ToList(); }
        }

        internal string FolderPath
        {
            get { return path; }
        }

        public void MoveTo(string url)
        {
            Directory.Move(path, web.PathOf(url));
        }
    }

    public class SPFile
    {
        private readonly SPWeb web;
        private readonly string path;

        internal SPFile(SPWeb web, string path)
        {
            this.web = web;
            this.path = path;
        }

        public void MoveTo(string url)
        {
            File.Move(path, web.PathOf(url));
        }
    }
}
