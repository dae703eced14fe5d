/*
 * Finds tasks in the TK_ProcessDetail list that are not finished and marks them by setting
 * TaskStatus. GetAllNotFinish returns up to 2000 TK_Task entities carrying only ID, for items
 * whose TaskStatus is not 2 and whose TK_Task_x003a_DateCreate is on or before a fixed cutoff.
 * UpdateStatus writes TaskStatus 2 to one item by ID, which removes it from the next
 * GetAllNotFinish result.
 */
using Microsoft.SharePoint;
using OfficeOne.Base;
using OfficeOne.Document.Entity;
using OfficeOne.Util;
using OfficeOne.VSystem;
using OfficeOne.VSystem.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace SollaVik.WindownService
{
    public class HTK_ProcessDetailModel : Model
    {
        public HTK_ProcessDetailModel(string webUrl) : base(webUrl, "TK_ProcessDetail")
        {
        }

        public List<TK_Task> GetAllNotFinish()
        {

            // Compared by date only, because the query sets IncludeTimeValue='FALSE'.
            DateTime fromDate = new DateTime(2016, 12, 31, 23, 59, 59);
            SPQuery query = new SPQuery();
            query.ViewAttributes = "Scope='Recursive'";
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("<IsNotNull><FieldRef Name='ID' /></IsNotNull>");
            // Unlike the document models, only one status is excluded. The filter nests as
            // And(And(IsNotNull ID, TaskStatus != 2), TK_Task_x003a_DateCreate <= cutoff), where
            // the date field comes through a lookup column.
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Neq> <FieldRef Name='TaskStatus'/><Value Type='Number' >2</Value></Neq>");
            strQuery.Append("</And>");
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Leq><FieldRef Name='TK_Task_x003a_DateCreate' /><Value IncludeTimeValue='FALSE' Type='DateTime'>" + string.Format(BaseConst.SPDateFormat, fromDate) + "</Value> </Leq>");
            strQuery.Append("</And>");
            strQuery.Insert(0, "<Where>");
            strQuery.Append("</Where>");

            strQuery.Append("<OrderBy>");
            strQuery.Append("<FieldRef Name='ID' Ascending='False'/>");
            strQuery.Append("</OrderBy>");

            query.Query = strQuery.ToString();
            query.ViewFields = GetViewFieldsFull();
            query.RowLimit = 2000;
            // Items of this list are returned as TK_Task entities, at most 2000, in descending ID
            // order.
            return base.GetItems(query, ConvType, 2000).Cast<TK_Task>().ToList();
        }
        public string GetViewFieldsFull()
        {
            StringBuilder selectFileds = new StringBuilder();
            selectFileds.Append("<FieldRef Name='ID' />");
            return selectFileds.ToString();
        }

        protected override Entity ConvertSPItemFull(SPListItem item)
        {
            TK_Task entity = new TK_Task()
            {
                ID = item.ID
            };

            return entity;
        }

        /// <summary>
        /// The entity is not consulted: the result is always TaskStatus 2, matching UpdateStatus.
        /// </summary>
        public Dictionary<string, object> ConvertEntityToDictionary(TK_Task entity)
        {
            return new Dictionary<string, object>()
            {
                {"TaskStatus",2}
            };
        }

        /// <summary>
        /// An id of 0 or below returns false without a write. Any exception, or a result of 0 or
        /// less from UpdateSPItem, also returns false.
        /// </summary>
        public bool UpdateStatus(int id)
        {
            bool result;
            try
            {
                if (id <= 0)
                {
                    result = false;
                }
                else
                {
                    Dictionary<string, object> listItemProperties = new Dictionary<string, object>();
                    listItemProperties.Add("TaskStatus", 2);
                    result = (base.UpdateSPItem(id, listItemProperties, false) > 0);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
    }
}
