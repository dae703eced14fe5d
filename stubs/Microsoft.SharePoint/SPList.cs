// Stand-in for SharePoint's server object model, not SharePoint: a list is the folder <site>/Lists/<ListName>,
// and a query runs the CAML that this program writes (Where with And, IsNotNull, Neq, Leq, Geq, Contains;
// OrderBy; RowLimit) over its item files. Every field is read, whatever ViewFields names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPList
    {
        private readonly string path;

        internal SPList(SPWeb web, string path)
        {
            this.ParentWeb = web;
            this.path = path;
        }

        public SPWeb ParentWeb { get; private set; }

        public SPFolder RootFolder
        {
            get { return new SPFolder(ParentWeb, path); }
        }

        public SPListItem AddItem(string folderUrl, SPFileSystemObjectType underlyingObjectType, string leafName)
        {
            return new SPListItem(this, Path.Combine(ParentWeb.PathOf(folderUrl), leafName), underlyingObjectType);
        }

        public SPListItem GetItemById(int id)
        {
            string file = Directory.EnumerateFiles(path, id + SPListItem.FileEnd, SearchOption.AllDirectories).FirstOrDefault();
            if (file == null)
            {
                throw new ArgumentException("Item " + id + " does not exist in " + RootFolder.ServerRelativeUrl);
            }
            return new SPListItem(this, file, SPFileSystemObjectType.File);
        }

        public SPListItemCollection GetItems(SPQuery query)
        {
            string folder = query.Folder != null ? query.Folder.FolderPath : path;
            // Any ViewAttributes containing "Recursive" searches subfolders, and only item files
            // are ever returned. SharePoint also returns folders as items, both in the folder
            // searched and under Scope="RecursiveAll".
            bool recursive = query.ViewAttributes != null && query.ViewAttributes.Contains("Recursive");
            XElement caml = XElement.Parse("<Query>" + query.Query + "</Query>");
            XElement condition = caml.Elements("Where").Elements().FirstOrDefault();
            IEnumerable<SPListItem> items = Directory
                .EnumerateFiles(folder, "*" + SPListItem.FileEnd, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Select(file => new SPListItem(this, file, SPFileSystemObjectType.File))
                .Where(item => condition == null || Matches(condition, item));
            XElement order = caml.Elements("OrderBy").Elements("FieldRef").FirstOrDefault();
            if (order != null)
            {
                string name = (string)order.Attribute("Name");
                // Only the first FieldRef sorts, and values other than dates stay text, so numbers
                // sort as text ("10" before "9"). SharePoint sorts by every FieldRef and orders
                // numbers by value.
                items = string.Equals((string)order.Attribute("Ascending"), "false", StringComparison.OrdinalIgnoreCase)
                    ? items.OrderByDescending(item => item[name])
                    : items.OrderBy(item => item[name]);
            }
            if (query.RowLimit > 0)
            {
                items = items.Take(query.RowLimit);
            }
            return new SPListItemCollection(items.ToList());
        }

        private static bool Matches(XElement condition, SPListItem item)
        {
            string operation = condition.Name.LocalName;
            if (operation == "And")
            {
                return condition.Elements().All(part => Matches(part, item));
            }
            object field = item[(string)condition.Element("FieldRef").Attribute("Name")];
            if (operation == "IsNotNull" || field == null)
            {
                return field != null;
            }
            XElement value = condition.Element("Value");
            IComparable left;
            IComparable right;
            switch ((string)value.Attribute("Type"))
            {
                case "Number":
                    left = Number(field.ToString());
                    right = Number(value.Value);
                    break;
                case "DateTime":
                    DateTime date = DateTime.ParseExact(value.Value.Trim(), FarmFolder.DateFormat, CultureInfo.InvariantCulture);
                    // Time counts here unless IncludeTimeValue is "FALSE". SharePoint does the
                    // reverse and compares dates only unless IncludeTimeValue is "TRUE".
                    bool dateOnly = string.Equals((string)value.Attribute("IncludeTimeValue"), "FALSE", StringComparison.OrdinalIgnoreCase);
                    left = dateOnly ? ((DateTime)field).Date : (DateTime)field;
                    right = dateOnly ? date.Date : date;
                    break;
                default:
                    left = field.ToString();
                    right = value.Value;
                    break;
            }
            switch (operation)
            {
                case "Neq":
                    return left.CompareTo(right) != 0;
                case "Leq":
                    return left.CompareTo(right) <= 0;
                case "Geq":
                    return left.CompareTo(right) >= 0;
                case "Contains":
                    return left.ToString().Contains(right.ToString());
            }
            // Eq, Lt, Gt, Or, BeginsWith and the rest of the CAML that SharePoint runs throw here.
            throw new NotSupportedException("The stand-in runs no CAML <" + operation + ">");
        }

        // A lookup value "12;#Name" compares by its id.
        private static double Number(string text)
        {
            return double.Parse(text.Split(";#")[0], CultureInfo.InvariantCulture);
        }
    }

    public class SPQuery
    {
        public string Query { get; set; }

        public string ViewFields { get; set; }

        public string ViewAttributes { get; set; }

        /// <summary>
        /// This is an int here, while SharePoint's RowLimit is a uint.
        /// </summary>
        public int RowLimit { get; set; }

        public SPFolder Folder { get; set; }
    }

    public class SPListItemCollection : IEnumerable
    {
        private readonly List<SPListItem> items;

        internal SPListItemCollection(List<SPListItem> items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
