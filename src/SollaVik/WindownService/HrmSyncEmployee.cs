/*
 * Plain data holder grouping the inputs of one sync step: a key column and value, a list name, a
 * SYS_DataChange record, the source list item, an ignored-columns setting, and source and target
 * site URLs.
 */
using Microsoft.SharePoint;
using OfficeOne.VSystem.Entity;

namespace SollaVik.WindownService
{
    public class ParamSyncHR_Employee
    {
        /// <summary>
        /// Every property is a bare get/set over its backing field, with no validation, so null or
        /// empty values pass through unchanged.
        /// </summary>
        private string _KeyColumn;

        public string keyColumn
        {
            get { return _KeyColumn; }
            set { _KeyColumn = value; }
        }
        private string _KeyValue;

        public string keyValue
        {
            get { return _KeyValue; }
            set { _KeyValue = value; }
        }
        private string _listName;

        public string listName
        {
            get { return _listName; }
            set { _listName = value; }
        }

        private SYS_DataChange _DataItem;

        public SYS_DataChange dataItem
        {
            get { return _DataItem; }
            set { _DataItem = value; }
        }
        private SPListItem _srcItem;

        public SPListItem srcItem
        {
            get { return _srcItem; }
            set { _srcItem = value; }
        }

        private string _configIgnoreColumns;

        public string configIgnoreColumns
        {
            get { return _configIgnoreColumns; }
            set { _configIgnoreColumns = value; }
        }
        private string _srcSiteUrl;

        public string srcSiteUrl
        {
            get { return _srcSiteUrl; }
            set { _srcSiteUrl = value; }
        }
        private string _syncSiteUrl;

        public string syncSiteUrl
        {
            get { return _syncSiteUrl; }
            set { _syncSiteUrl = value; }
        }
    }
}
