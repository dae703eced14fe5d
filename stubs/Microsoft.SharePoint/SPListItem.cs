// Stand-in for SharePoint's server object model, not SharePoint: a list item is a file <ID>_.000 holding
// one Field=Value line per field; a value written yyyy-MM-ddTHH:mm:ssZ reads back as a DateTime.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// SharePoint's enum also has Invalid and Web, but this stub has only these two.
    /// </summary>
    public enum SPFileSystemObjectType
    {
        File,
        Folder
    }

    public class SPListItem
    {
        internal const string FileEnd = "_.000";

        private readonly string path;
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        internal SPListItem(SPList list, string path, SPFileSystemObjectType type)
        {
            this.ParentList = list;
            this.path = path;
            this.FileSystemObjectType = type;
            if (type == SPFileSystemObjectType.File && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0)
                    {
                        fields[line.Substring(0, equals)] = line.Substring(equals + 1);
                    }
                }
            }
        }

        public SPList ParentList { get; private set; }

        public SPFileSystemObjectType FileSystemObjectType { get; private set; }

        public SPWeb Web
        {
            get { return ParentList.ParentWeb; }
        }

        public int ID
        {
            // The ID is read from the file name, so an item from AddItem takes its leaf name as
            // its ID, and a leaf name that is not a number throws FormatException. SharePoint
            // assigns the ID itself.
            get { return int.Parse(Path.GetFileName(path).Replace(FileEnd, ""), CultureInfo.InvariantCulture); }
        }

        public string Title
        {
            get { return this["Title"] as string; }
        }

        public string Url
        {
            get { return Web.RelativeUrl(path); }
        }

        public SPFolder Folder
        {
            get { return new SPFolder(Web, path); }
        }

        public object this[string fieldName]
        {
            get
            {
                if (fieldName == "ID")
                {
                    return ID;
                }
                if (fieldName == "FileDirRef")
                {
                    return FarmFolder.UrlOf(Path.GetDirectoryName(path));
                }
                string value;
                if (!fields.TryGetValue(fieldName, out value))
                {
                    // A field the file lacks gives null here. SharePoint throws ArgumentException
                    // for a name the list does not define.
                    return null;
                }
                DateTime date;
                if (DateTime.TryParseExact(value, FarmFolder.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return date;
                }
                // Every other value stays a string. SharePoint gives numbers as double and Yes/No
                // fields as bool.
                return value;
            }
            set
            {
                // A DateTime is stored in the invariant form "MM/dd/yyyy HH:mm:ss", not
                // yyyy-MM-ddTHH:mm:ssZ, so it reads back as a string. SharePoint keeps it a
                // DateTime.
                fields[fieldName] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public void Update()
        {
            // Update does the same as SystemUpdate here. SharePoint's Update also sets Modified
            // and Editor and may add a version.
            SystemUpdate();
        }

        public void SystemUpdate()
        {
            if (FileSystemObjectType == SPFileSystemObjectType.Folder)
            {
                // A folder item is only a directory here, with no item file and so no ID or
                // fields. SharePoint stores folders as list items with IDs.
                Directory.CreateDirectory(path);
            }
            else
            {
                File.WriteAllLines(path, fields.Select(field => field.Key + "=" + field.Value));
            }
        }
    }

    public class SPFieldLookupValue
    {
        // "12;#Name", or the id alone.
        public SPFieldLookupValue(string fieldValue)
        {
            string[] parts = fieldValue.Split(";#", 2);
            int lookupId;
            int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out lookupId);
            this.LookupId = lookupId;
            this.LookupValue = parts.Length > 1 ? parts[1] : "";
        }

        public int LookupId { get; private set; }

        public string LookupValue { get; private set; }

        public override string ToString()
        {
            return LookupId + ";#" + LookupValue;
        }
    }
}
