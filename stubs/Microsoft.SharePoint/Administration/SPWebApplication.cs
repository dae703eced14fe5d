// Stand-in for SharePoint's server object model, not SharePoint: the web application is the farm folder,
// and its site collections are the folders in it.
using System.IO;
using System.Linq;

namespace Microsoft.SharePoint.Administration
{
    public class SPWebApplication
    {
        public SPSiteCollection Sites
        {
            get { return new SPSiteCollection(); }
        }
    }

    public class SPSiteCollection
    {
        public string[] Names
        {
            get { return Directory.GetDirectories(FarmFolder.Root).Select(Path.GetFileName).OrderBy(name => name, System.StringComparer.Ordinal).ToArray(); }
        }
    }
}
