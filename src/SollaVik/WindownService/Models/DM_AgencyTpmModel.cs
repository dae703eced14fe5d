/*
 * Reads and writes agency records in the DM_Agency SharePoint list through the shared Model base.
 * GetAlListAgencies fetches the list in ID order and casts the base results to DM_Agency.
 * ConvertSPItemFull maps one list item to a DM_Agency, and ConvertEntityToDictionary goes the
 * other way, giving field-name/value pairs for a write. GetViewFieldsFull names the same fields
 * that the converter reads.
 */
using Microsoft.SharePoint;
using OfficeOne.Base;
using OfficeOne.Util;
using OfficeOne.VSystem.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SollaVik.WindownService
{
    public class DM_AgencyTpmModel : Model
    {
        public DM_AgencyTpmModel(string webUrl)
            : base(webUrl, "DM_Agency")
        {
        }

        /// <summary>
        /// The empty Where element applies no filter, so the result is the whole list sorted by
        /// ascending ID. The cast to DM_Agency holds only if the conversion passed as ConvType
        /// yields that type.
        /// </summary>
        public List<DM_Agency> GetAlListAgencies()
        {
            SPQuery query = new SPQuery();
            StringBuilder strQuery = new StringBuilder();

            strQuery.Append("<Where>");
            strQuery.Append("</Where>");

            strQuery.Append("<OrderBy>");
            strQuery.Append("<FieldRef Name='ID' Ascending='true'/>");
            strQuery.Append("</OrderBy>");

            query.Query = strQuery.ToString();
            return base.GetItems(query, ConvType).Cast<DM_Agency>().ToList();
        }


        /// <summary>
        /// Returns the ViewFields fragment for the fifteen fields ConvertSPItemFull reads, so a
        /// query that uses it loads every column the conversion needs.
        /// </summary>
        public string GetViewFieldsFull()
        {
            StringBuilder selectFileds = new StringBuilder();
            selectFileds.Append("<FieldRef Name='Title' />");
            selectFileds.Append("<FieldRef Name='ID' />");
            selectFileds.Append("<FieldRef Name='Code' />");
            selectFileds.Append("<FieldRef Name='Index' />");
            selectFileds.Append("<FieldRef Name='IsActived' />");
            selectFileds.Append("<FieldRef Name='Email' />");
            selectFileds.Append("<FieldRef Name='SiteUrl' />");
            selectFileds.Append("<FieldRef Name='Modified' />");
            selectFileds.Append("<FieldRef Name='DepCode' />");
            selectFileds.Append("<FieldRef Name='IsDepartSend' />");
            selectFileds.Append("<FieldRef Name='IsDepartReceive' />");
            selectFileds.Append("<FieldRef Name='IsSendVBDen' />");
            selectFileds.Append("<FieldRef Name='IsSendVBDi' />");
            selectFileds.Append("<FieldRef Name='IsSendVBTKG' />");
            selectFileds.Append("<FieldRef Name='IsGovement' />");
            return selectFileds.ToString();
        }
        /// <summary>
        /// Title and Modified must be present, because Title is trimmed and Modified is cast
        /// directly. Every other field falls back to an empty string, 0 or false when it is null. A
        /// non-null Index must parse as an integer after trimming, so " 3 " gives 3. The flag
        /// fields must read as True or False, or Parse throws.
        /// </summary>
        protected override Entity ConvertSPItemFull(SPListItem item)
        {
            DM_Agency entity = new DM_Agency()
            {
                ID = item.ID,
                Title = item.Title.Trim(),
                Modified = (DateTime)item["Modified"],
                Code = item["Code"] != null ? item["Code"].ToString().Trim() : "",
                Index = item["Index"] != null ? int.Parse(item["Index"].ToString().Trim()) : 0,
                IsActived = item["IsActived"] != null ? bool.Parse(item["IsActived"].ToString()) : false,
                Email = item["Email"] != null ? item["Email"].ToString().Trim() : "",
                SiteUrl = item["SiteUrl"] != null ? item["SiteUrl"].ToString().Trim() : "",
                DepCode = item["DepCode"] != null ? item["DepCode"].ToString().Trim() : "",
                IsDepartSend = item["IsDepartSend"] != null ? bool.Parse(item["IsDepartSend"].ToString()) : false,
                IsDepartReceive = item["IsDepartReceive"] != null ? bool.Parse(item["IsDepartReceive"].ToString()) : false,
                IsSendVBDen = item["IsSendVBDen"] != null ? bool.Parse(item["IsSendVBDen"].ToString()) : false,
                IsSendVBDi = item["IsSendVBDi"] != null ? bool.Parse(item["IsSendVBDi"].ToString()) : false,
                IsSendVBTKG = item["IsSendVBTKG"] != null ? bool.Parse(item["IsSendVBTKG"].ToString()) : false,
                IsGovement = item["IsGovement"] != null ? bool.Parse(item["IsGovement"].ToString()) : false
               
            };
            return entity;
        }


        /// <summary>
        /// Produces the thirteen writable fields keyed by internal name. ID and Modified are left
        /// out, so they are not among the values handed on for a write.
        /// </summary>
        public Dictionary<string, object> ConvertEntityToDictionary(DM_Agency entity)
        {
            return new Dictionary<string, object>()
                {
                    { "Title", entity.Title },
                    {"Code" , entity.Code},
                    { "Index" , entity.Index},
                    { "IsActived", entity.IsActived },
                    { "Email", entity.Email },
                    { "SiteUrl", entity.SiteUrl },
                    { "DepCode", entity.DepCode },
                    { "IsDepartSend", entity.IsDepartSend },
                    { "IsDepartReceive", entity.IsDepartReceive },
                    { "IsSendVBDen", entity.IsSendVBDen },
                    { "IsSendVBDi", entity.IsSendVBDi },
                    { "IsSendVBTKG", entity.IsSendVBTKG },
                    { "IsGovement", entity.IsGovement },
                };
        }
    }
}
