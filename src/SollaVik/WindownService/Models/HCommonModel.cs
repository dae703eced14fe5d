/*
 * Works with the folders and items of the list or library named at construction. EnsureFolder
 * walks or creates a slash-separated folder path under the root folder, and MoveItemTo relocates a
 * folder or file under that root. The two query methods build recursive CAML queries, ordered by
 * descending ID and capped at 10000 rows, and return raw SPListItemCollection results from the
 * base GetItems rather than entities. GetAllDocumentInFolder calls EnsureFolder, so querying a
 * folder that does not exist creates it.
 */
using System;
using Microsoft.SharePoint;
using OfficeOne.Util;
using System.Linq;
using OfficeOne.Base;
using System.IO;
using System.Text;
using OfficeOne.Document.Entity;

namespace SollaVik.WindownService
{
    public class HCommonModel : Model
    {
        public HCommonModel(string webUrl,string listName)
            : base(webUrl,listName)
        {
        }

        /// <summary>
        /// Each path segment is matched case-insensitively against the current folder's subfolders.
        /// A missing segment is created with AddItem followed by SystemUpdate. For "A/B" it finds
        /// or creates A under the root, then B under A, and returns B. AllowUnsafeUpdates is set on
        /// the parent web before these writes.
        /// </summary>
        public SPFolder EnsureFolder(string subFolderPath)
        {
            SPList docLib = Common.GetSPListByURL(this.ListUrl);
            docLib.ParentWeb.AllowUnsafeUpdates = true;

            string[] folderNames = subFolderPath.Split('/');
            SPFolder currFolder = docLib.RootFolder;

            foreach (string folderName in folderNames)
            {
                currFolder = docLib.ParentWeb.GetFolder(currFolder.Url);
                var subFolder = (from SPFolder f in currFolder.SubFolders where string.Compare(f.Name, folderName, true) == 0 select f).FirstOrDefault();
                if (subFolder == null)
                {
                    var newObject = docLib.AddItem(currFolder.ServerRelativeUrl, SPFileSystemObjectType.Folder, folderName);
                    newObject.SystemUpdate();
                    subFolder = newObject.Folder;
                }

                currFolder = subFolder;
            }

            return currFolder;
        }

        /// <summary>
        /// path is joined straight onto the name, so it needs a trailing slash: a folder named A
        /// with path "Archive/" goes to {root}/Archive/A. Item types other than Folder and File
        /// match no case and are not moved.
        /// </summary>
        public void MoveItemTo(SPListItem item, string path)
        {
            switch (item.FileSystemObjectType)
            {
                case SPFileSystemObjectType.Folder:
                    {
                        string toUrl = string.Format(@"{0}/{1}{2}", item.ParentList.RootFolder.Url, path, item.Folder.Name);
                        item.Folder.MoveTo(toUrl);                        
                        break;
                    }                
                case SPFileSystemObjectType.File:
                    {
                        SPFile file = item.Web.GetFile(item.Url);                        
                        // Files are renamed to their item ID plus the suffix _.000, so ID 42 with
                        // path "Archive/" becomes {root}/Archive/42_.000 and the original file
                        // name is not kept.
                        string toUrl = string.Format(@"{0}/{1}{2}_.000", item.ParentList.RootFolder.Url, path, item.ID);                        
                        file.MoveTo(toUrl);
                        break;
                    }                
            }
        }

       
        /// <summary>
        /// A null or empty folder searches the whole list. fieldName is used only when dateFrom is
        /// given, as the date column for the Geq filter.
        /// </summary>
        public SPListItemCollection GetAllDocumentInFolder(string folder, string fieldName, DateTime? dateFrom = null)
        {

            SPQuery query = new SPQuery(); 
            if (!string.IsNullOrEmpty(folder))
            {
                var subFolder = this.EnsureFolder(folder);
                if (subFolder == null)
                {
                    return null;
                }
                else
                {
                    query.Folder = subFolder;
                }
            }

            query.ViewAttributes = "Scope='Recursive'";
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("<IsNotNull><FieldRef Name='ID' /></IsNotNull>");
            // Clauses are nested by prepending <And> and appending the next condition. With
            // dateFrom the filter reads And(And(IsNotNull ID, fieldName >= dateFrom), FileDirRef
            // contains Y2017); without it, it reads And(IsNotNull ID, FileDirRef contains Y2017).
            // IncludeTimeValue='FALSE' compares dates only.
            if (dateFrom != null)
            {
                strQuery.Insert(0, "<And>");
                strQuery.Append("<Geq><FieldRef Name='" + fieldName + "' /><Value IncludeTimeValue='FALSE' Type='DateTime'>" + string.Format(BaseConst.SPDateFormat, dateFrom) + "</Value></Geq>");
                strQuery.Append("</And>");
            }
            strQuery.Insert(0, "<And>");
            strQuery.Append("<Contains><FieldRef Name='FileDirRef' /><Value Type='Text'>Y2017</Value></Contains>");
            strQuery.Append("</And>");

            strQuery.Insert(0, "<Where>");
            strQuery.Append("</Where>");


            strQuery.Append("<OrderBy>");
            strQuery.Append("<FieldRef Name='ID' Ascending='false'/>");
            strQuery.Append("</OrderBy>");

            query.Query = strQuery.ToString();
            // Only ID is loaded for each item, so the collection identifies items without their
            // other columns.
            query.ViewFields = "<FieldRef Name='ID' />";
            query.RowLimit = 10000;
            return this.GetItems(Common.GetSPListByURL(this.ListUrl),query);
        }

        /// <summary>
        /// Unlike GetAllDocumentInFolder, this method adds the FileDirRef Y2017 filter only
        /// together with the Created date filter. With no dateFrom, the Where holds just IsNotNull
        /// ID and matches every item up to the row limit.
        /// </summary>
        public SPListItemCollection GetAllDocInUserView(DateTime? dateFrom = null)
        {
            SPQuery query = new SPQuery();
            query.ViewAttributes = "Scope='Recursive'";
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("<IsNotNull><FieldRef Name='ID' /></IsNotNull>");
            if(dateFrom != null)
            {
                strQuery.Insert(0, "<And>");
                strQuery.Append("<Geq><FieldRef Name='Created' /><Value IncludeTimeValue='FALSE' Type='DateTime'>" + string.Format(BaseConst.SPDateFormat, dateFrom) + "</Value></Geq>");
                strQuery.Append("</And>");
                strQuery.Insert(0, "<And>");
                strQuery.Append("<Contains><FieldRef Name='FileDirRef' /><Value Type='Text'>Y2017</Value></Contains>");
                strQuery.Append("</And>");
            }
            strQuery.Insert(0, "<Where>");
            strQuery.Append("</Where>");


            strQuery.Append("<OrderBy>");
            strQuery.Append("<FieldRef Name='ID' Ascending='false'/>");
            strQuery.Append("</OrderBy>");

            query.Query = strQuery.ToString();
            query.RowLimit = 10000;
            query.ViewFields = "<FieldRef Name='ID' /><FieldRef Name='Employee' />";
            return this.GetItems(Common.GetSPListByURL(this.ListUrl), query);
        }
    }
}
