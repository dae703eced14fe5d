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
            return GetItems(Common.GetSPListByURL(ListUrl), query).Select(item => ConvertSPItemFull(item)).ToList();
        }

        public List<Entity> GetItems(SPQuery query, BaseConst.ConvertType convertType, int rowLimit)
        {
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
            SPListItem item = Common.GetSPListByURL(ListUrl).GetItemById(id);
            foreach (KeyValuePair<string, object> itemValue in itemValues)
            {
                item[itemValue.Key] = itemValue.Value;
            }
            if (isSystemUpdate)
            {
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
