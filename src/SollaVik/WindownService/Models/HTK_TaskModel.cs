/*
 * Reads and updates the TK_Task list through the Model base class. GetAllNotFinish selects tasks
 * whose TK_TaskStatus differs from 2 and whose DateCreate is on or before a fixed cutoff, loading
 * only ID into TK_Task entities via ConvertSPItemFull. UpdateStatus then writes TK_TaskStatus 2 to
 * one item by id.
 */
using Microsoft.SharePoint;
using OfficeOne.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SollaVik.WindownService
{
    public class HTK_TaskModel : Model
    {
        public HTK_TaskModel(string webUrl)
            : base(webUrl, "TK_Task")
        {
        }

        public List<TK_Task> GetAllNotFinish()
        {
            DateTime startDate = new DateTime(2016, 12, 31, 23, 59, 59);
            SPQuery query = new SPQuery();
            query.ViewAttributes = "Scope='Recursive'";
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("<IsNotNull><FieldRef Name='ID' /></IsNotNull>");
            // Insert(0) wraps what is already built, so the final clause is
            // Where(And(And(IsNotNull ID, Neq status 2), Leq DateCreate)), with results ordered by
            // ID descending.
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Neq> <FieldRef Name='TK_TaskStatus'/><Value Type='Number' >2</Value></Neq>");
            strQuery.Append("</And>");
            //Ver 2.1
            strQuery.Insert(0, "<And>");
            // IncludeTimeValue='FALSE' compares dates only, so the 23:59:59 time part does not
            // affect which days match.
            strQuery.Append("<Leq><FieldRef Name='DateCreate' /><Value IncludeTimeValue='FALSE' Type='DateTime'>"
                + string.Format(BaseConst.SPDateFormat, startDate) + "</Value> </Leq>");
            strQuery.Append("</And>");

            strQuery.Insert(0, "<Where>");
            strQuery.Append("</Where>");
            strQuery.Append("<OrderBy>");
            strQuery.Append("<FieldRef Name='ID' Ascending='False'/>");
            strQuery.Append("</OrderBy>");
            query.Query = strQuery.ToString();
            query.ViewFields = GetViewFieldsFull();
            // At most 2000 items come back, the same limit passed to GetItems; Scope='Recursive'
            // includes items inside folders.
            query.RowLimit = 2000;
            return GetItems(query, BaseConst.ConvertType.Full, 2000).Cast<TK_Task>().ToList();
        }


        public string GetViewFieldsFull()
        {
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("<FieldRef Name='ID' />");
            return strQuery.ToString();
        }
        protected override OfficeOne.Base.Entity ConvertSPItemFull(Microsoft.SharePoint.SPListItem item)
        {
            TK_Task entity = new TK_Task();
            entity.ID = item.ID;

            return entity;
        }
        public Dictionary<string, object> ConvertEntityToDictionary(TK_Task entity)
        {
            Dictionary<string, object> itemValues = new Dictionary<string, object>();
            itemValues.Add("TK_TaskStatus", 2);

            return itemValues;
        }

        public bool UpdateStatus(int id)
        {
            try
            {
                // Ids of zero or below return false without a call; any exception from
                // UpdateSPItem is swallowed and also returns false.
                if (id <= 0)
                {
                    return false;
                }
                Dictionary<string, object> itemValues = new Dictionary<string, object>();
                itemValues.Add("TK_TaskStatus", 2);
                return UpdateSPItem(id, itemValues, false) > 0;
            }
            catch (Exception)
            {
            }
            return false;
        }

    }
}
