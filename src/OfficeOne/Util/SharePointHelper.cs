using Microsoft.SharePoint;

namespace OfficeOne.Util
{
    public class SharePointHelper
    {
        // The id of a lookup value "12;#Name"; null when there is none.
        public static int? GetIdLookUp(string lookupValue)
        {
            if (string.IsNullOrEmpty(lookupValue))
            {
                return null;
            }
            SPFieldLookupValue value = new SPFieldLookupValue(lookupValue);
            // Ids of zero or below count as none and give null.
            if (value.LookupId > 0)
            {
                return value.LookupId;
            }
            return null;
        }
    }
}
