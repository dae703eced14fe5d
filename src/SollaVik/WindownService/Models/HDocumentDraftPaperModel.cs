/*
 * Finds still-open drafts in the Doc_DocumentDraftPaper list and closes them by setting DocStatus.
 * GetAllNotFinish returns up to 2000 ID-only entities whose DocStatus is neither 9 nor 10 and
 * whose StartSigningDate is on or before a fixed cutoff. UpdateStatus writes DocStatus 10 to one
 * item by ID, which takes that item out of the next GetAllNotFinish result.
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
    public class HDocumentDraftPaperModel : Model
    {
        public HDocumentDraftPaperModel(string webUrl) : base(webUrl, "Doc_DocumentDraftPaper")
        {
        }

        public List<Doc_DocumentDraftPaper> GetAllNotFinish()
        {

            // Fixed cutoff. Because the query uses IncludeTimeValue='FALSE', only its date part is
            // compared and the time of day has no effect.
            DateTime fromDate = new DateTime(2016, 12, 31, 23, 59, 59);
            SPQuery query = new SPQuery();
            query.ViewAttributes = "Scope='Recursive'";
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("<IsNotNull><FieldRef Name='ID' /></IsNotNull>");
            // Conditions are nested by prepending <And> and appending the next clause. This gives
            // And(And(And(IsNotNull ID, DocStatus != 9), DocStatus != 10), StartSigningDate <=
            // cutoff).
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Neq> <FieldRef Name='DocStatus'/><Value Type='Number' >9</Value></Neq>");
            strQuery.Append("</And>");
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Neq> <FieldRef Name='DocStatus'/><Value Type='Number' >10</Value></Neq>");
            strQuery.Append("</And>");
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Leq><FieldRef Name='StartSigningDate' /><Value IncludeTimeValue='FALSE' Type='DateTime'>" + string.Format(BaseConst.SPDateFormat, fromDate) + "</Value> </Leq>");
            strQuery.Append("</And>");
            strQuery.Insert(0, "<Where>");
            strQuery.Append("</Where>");

            strQuery.Append("<OrderBy>");
            strQuery.Append("<FieldRef Name='ID' Ascending='False'/>");
            strQuery.Append("</OrderBy>");

            query.Query = strQuery.ToString();
            query.ViewFields = GetViewFieldsFull();
            query.RowLimit = 2000;
            // The limit of 2000 is set both on the query and on the GetItems call. The descending
            // ID order puts the newest items first within that limit.
            return base.GetItems(query, ConvType, 2000).Cast<Doc_DocumentDraftPaper>().ToList();
        }
        public string GetViewFieldsFull()
        {
            StringBuilder selectFileds = new StringBuilder();
            selectFileds.Append("<FieldRef Name='ID' />");
            selectFileds.Append("<FieldRef Name='DocStatus' />");
            return selectFileds.ToString();
        }

        /// <summary>
        /// Fills only ID, so callers of GetAllNotFinish get item identities to pass to
        /// UpdateStatus.
        /// </summary>
        protected override Entity ConvertSPItemFull(SPListItem item)
        {
            Doc_DocumentDraftPaper entity = new Doc_DocumentDraftPaper()
            {
                ID = item.ID
            };

            return entity;
        }

        /// <summary>
        /// DocStatus is added as a lookup value only when DocStatusID has a value above 0. A null,
        /// zero or negative DocStatusID gives an empty dictionary.
        /// </summary>
        public Dictionary<string, object> ConvertEntityToDictionary(Doc_DocumentDraftPaper entity)
        {
            Dictionary<string, object> listItemProperties = new Dictionary<string, object>();
            if (entity.DocStatusID != null)
            {
                if (entity.DocStatusID.Value > 0)
                {
                    SPFieldLookupValue spValue = new SPFieldLookupValue(entity.DocStatusID.ToString());
                    listItemProperties.Add("DocStatus", spValue);
                }
            }
            return listItemProperties;
        }

        /// <summary>
        /// Returns false with no write for an id of 0 or below. It also returns false when
        /// UpdateSPItem returns 0 or less or throws, since any exception is caught here.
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
                    SPFieldLookupValue spValue = new SPFieldLookupValue("10");
                    listItemProperties.Add("DocStatus", spValue);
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
