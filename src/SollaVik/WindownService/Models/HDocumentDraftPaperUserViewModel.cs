/*
 * Finds still-open per-user signing entries in the Doc_DocumentDraftPaperUserView list and closes
 * them by setting SignStatus. GetAllNotFinish returns up to 2000 ID-only entities whose SignStatus
 * is neither 9 nor 10 and whose DocumentDraft_x003a_StartSigning value is on or before a fixed
 * cutoff. UpdateStatus writes SignStatus 10 to one item, which drops it from the next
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

namespace SollaVik.WindownService
{
    public class HDocumentDraftPaperUserViewModel : Model
    {
        public HDocumentDraftPaperUserViewModel(string webUrl) : base(webUrl, "Doc_DocumentDraftPaperUserView")
        {
        }

        public List<Doc_DocumentDraftPaperUserView> GetAllNotFinish()
        {

            // Only the date part of this cutoff is compared, because the Value element sets
            // IncludeTimeValue='FALSE'.
            DateTime fromDate = new DateTime(2016, 12, 31, 23, 59, 59);
            SPQuery query = new SPQuery();
            query.ViewAttributes = "Scope='Recursive'";
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("<IsNotNull><FieldRef Name='ID' /></IsNotNull>");
            // The filter nests as And(And(And(IsNotNull ID, SignStatus != 9), SignStatus != 10),
            // DocumentDraft_x003a_StartSigning <= cutoff). The _x003a_ is the encoded colon of a
            // projected lookup column name.
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Neq> <FieldRef Name='SignStatus'/><Value Type='Number' >9</Value></Neq>");
            strQuery.Append("</And>");
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Neq> <FieldRef Name='SignStatus'/><Value Type='Number' >10</Value></Neq>");
            strQuery.Append("</And>");
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Leq><FieldRef Name='DocumentDraft_x003a_StartSigning' /><Value IncludeTimeValue='FALSE' Type='DateTime'>" + string.Format(BaseConst.SPDateFormat, fromDate) + "</Value> </Leq>");
            strQuery.Append("</And>");
            strQuery.Insert(0, "<Where>");
            strQuery.Append("</Where>");

            strQuery.Append("<OrderBy>");
            strQuery.Append("<FieldRef Name='ID' Ascending='False'/>");
            strQuery.Append("</OrderBy>");

            query.Query = strQuery.ToString();
            query.ViewFields = GetViewFieldsFull();
            query.RowLimit = 2000;
            // Results are capped at 2000 on both the query and the GetItems call, newest IDs
            // first.
            return base.GetItems(query, ConvType, 2000).Cast<Doc_DocumentDraftPaperUserView>().ToList();
        }
        public string GetViewFieldsFull()
        {
            StringBuilder selectFileds = new StringBuilder();
            selectFileds.Append("<FieldRef Name='ID' />");
            selectFileds.Append("<FieldRef Name='SignStatus' />");
            return selectFileds.ToString();
        }

        protected override Entity ConvertSPItemFull(SPListItem item)
        {
            Doc_DocumentDraftPaperUserView entity = new Doc_DocumentDraftPaperUserView()
            {
                ID = item.ID
            };

            return entity;
        }

        /// <summary>
        /// The entity is not read: the result is always SignStatus 10, the same value UpdateStatus
        /// writes.
        /// </summary>
        public Dictionary<string, object> ConvertEntityToDictionary(Doc_DocumentDraftPaperUserView entity)
        {
            return new Dictionary<string, object>()
            {
                {"SignStatus",10}
            };
        }

        /// <summary>
        /// SignStatus is written as the plain number 10 rather than as a lookup value. An id of 0
        /// or below returns false with no write, and any exception also yields false.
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
                    listItemProperties.Add("SignStatus", 10);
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
