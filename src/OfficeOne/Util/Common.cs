/*
 * Opens a list from its full URL through a new site and web, which callers dispose, as Model does.
 */
using Microsoft.SharePoint;

namespace OfficeOne.Util
{
    public class Common
    {
        public static SPList GetSPListByURL(string listUrl)
        {
            SPSite site = new SPSite(listUrl);
            return site.OpenWeb().GetList(listUrl);
        }
    }
}
