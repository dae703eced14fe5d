/*
 * Reads and writes the items of one SharePoint list, located by a web URL and a list name.
 * GetItems opens the list through Common, runs the query and turns each item into an Entity
 * through the virtual ConvertSPItemFull, which subclasses override to fill more fields.
 * UpdateSPItem copies a field-to-value map onto one item and saves it.
 */
using Microsoft.SharePoint;
using OfficeOne.Util;
using System.Collections.Generic;
using System.Linq;

namespace OfficeOne.Base
{
    public class Model
    {
        public Model(string webUrl, string listName)
        {
            this.ListUrl = webUrl + "/Lists/" + listName;
            this.ConvType = BaseConst.ConvertType.Full;
        }

        public string ListUrl { get; private set; }

        public BaseConst.ConvertType ConvType { get; set; }

        public SPListItemCollection GetItems(SPList list, SPQuery query)
        {
            return list.GetItems(query);
        }

        public List<Entity> GetItems(SPQuery query, BaseConst.ConvertType convertType)
        {
            SPList list = Common.GetSPListByURL(ListUrl);
            // Both usings dispose the site and web that Common opened, and ToList runs inside
            // them, so no item is read after disposal.
            using (list.ParentWeb.Site)
            using (list.ParentWeb)
            {
                return GetItems(list, query).Cast<SPListItem>().Select(item => ConvertSPItemFull(item)).ToList();
            }
        }

        public List<Entity> GetItems(SPQuery query, BaseConst.ConvertType convertType, int rowLimit)
        {
            // Sets the limit on the caller's own query object, which keeps it afterwards.
            query.RowLimit = rowLimit;
            return GetItems(query, convertType);
        }

        protected virtual Entity ConvertSPItemFull(SPListItem item)
        {
            return new Entity() { ID = item.ID };
        }

        // Writes the values into item id and answers its ID; a missing item throws.
        public int UpdateSPItem(int id, Dictionary<string, object> itemValues, bool isSystemUpdate)
        {
            SPList list = Common.GetSPListByURL(ListUrl);
            using (list.ParentWeb.Site)
            using (list.ParentWeb)
            {
                SPListItem item = list.GetItemById(id);
                foreach (KeyValuePair<string, object> itemValue in itemValues)
                {
                    item[itemValue.Key] = itemValue.Value;
                }
                if (isSystemUpdate)
                {
                    // SystemUpdate saves without setting Modified or Editor, while Update sets
                    // them.
                    item.SystemUpdate();
                }
                else
                {
                    item.Update();
                }
                return item.ID;
            }
        }
    }
}
