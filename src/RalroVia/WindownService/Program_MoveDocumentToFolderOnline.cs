/*
 * Moves document list items into an "F_Online" subfolder on every site collection of the web
 * application that holds the configured root site. Main opens the root site under elevated
 * privileges and calls RunDataChange. RunDataChange reads all site collection names, releases the
 * root objects and passes the names to ExecuteSync, which runs MoveFolder per site. MoveFolder
 * works through four fixed lists with HCommonModel, moving items in batches, and WriteLog appends
 * every progress and error line to a per-day text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

using RalroVia.Util;
using SollaVik.WindownService;
using OfficeOne.Util;

namespace RalroVia.WindownService
{
    public class Program
    {
        /// <summary>
        /// Target subfolder name: at the list root for three lists, and under each user's
        /// "User_&lt;id&gt;" folder for Doc_DocumentInUserView.
        /// </summary>
        private const string Folder_Online = "F_Online";
        private const string Id_Field = "ID";

        private readonly SPWeb rootSpWeb;
        private string urlDataChangeSite = null;

        /// <summary>
        /// Holds the root web only until RunDataChange disposes it, so each instance supports a
        /// single RunDataChange call.
        /// </summary>
        public Program(SPWeb web)
        {
            this.rootSpWeb = web;
        }

        static void Main(string[] args)
        {
            try
            {
                // The whole run, including all site moves, happens inside the elevated delegate;
                // the SPSite is disposed when RunDataChange returns or throws.
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    using (SPSite site = new SPSite(RalroVia.Util.Constants.RootUrl + "/"))
                    {
                        LogSollaVik.Info("Move document to folder online:------->");
                        Console.WriteLine("Move document to folder online:------->");
                        Program program = new Program(site.RootWeb);
                        program.RunDataChange();
                    }
                   
                });
                WriteLog("Finish Move document to folder online--------");
                Console.WriteLine("Finish Move document to folder online--------");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Main error: " + RalroVia.Util.Constants.RootUrl);
                Console.WriteLine("Main error: " + ex.Message + ":" + ex.StackTrace);
                WriteLog("Main error: " + ex.Message + ":" + ex.StackTrace);
                // Blocks on console input after logging the failure, so the process does not exit
                // until someone presses a key.
                Console.Read();
            }
        }


        public void RunDataChange()
        {
            Console.WriteLine("Cap nhan dong van ban:-------");
            SPWebApplication app = rootSpWeb.Site.WebApplication;
            // Blank names are dropped and the rest lowercased; ExecuteSync then prefixes each with
            // "/" to form the site URL, e.g. "hr" becomes "/hr".
            var arrSiteNames = app.Sites.Names.Where(x => x != "")
                   .Select(x => x.ToLower()).ToArray();
            //close server
            rootSpWeb.Site.Dispose();
            rootSpWeb.Dispose();
            urlDataChangeSite = RalroVia.Util.WebUrl.WebUrlTCT;
            ExecuteSync(arrSiteNames);
        }

        private void ExecuteSync(string[] siteNames)
        {
            try
            {
                // MoveFolder catches its own exceptions, so one failing site is logged and the
                // loop goes on; this catch only sees errors outside those calls.
                foreach (string name in siteNames)
                {
                    MoveFolder("/" + name);
                }
            }
            catch (Exception ex)
            {
                WriteLog("RunDataChange:Sync error at site  " + ex.Message + " " + ex.StackTrace);
                Console.WriteLine("RunDataChange:Sync error at site  " + ex.Message + " " + ex.StackTrace);
                Console.ReadLine();
            }
        }


        private void MoveFolder(string siteUrl)
        {
            try
            {
                WriteLog("Start move folder site ::" + siteUrl);
                // Cutoff passed to every query below, computed once per site as the current time
                // minus six months.
                DateTime sdDate = DateTime.Now.AddMonths(-6);//date from
                List<string> listNameLocal = new List<string>()
                { "Doc_DocumentIn","Doc_DocumentInSendHistory","Doc_DocumentDirection",
                "Doc_DocumentInUserView"};
                //thực hiện update từng list một trên site con inchange
                foreach (string listNameL in listNameLocal)
                {
                    HCommonModel modelCommon = new HCommonModel(siteUrl, listNameL);
                    SPListItemCollection itemCols;
                    //get all valid document
                    if (listNameL.Equals("Doc_DocumentIn"))
                    {
                        itemCols = modelCommon.GetAllDocumentInFolder("", "PromulgateDate", sdDate);
                    }
                    else if (listNameL.Equals("Doc_DocumentInUserView"))
                    {
                        itemCols = modelCommon.GetAllDocInUserView(sdDate);
                    }
                    else
                    {
                        itemCols = modelCommon.GetAllDocumentInFolder("", "Created", sdDate);
                    }
                    bool isLoop = true;
                    Console.WriteLine(": ensureok::" + siteUrl + "::" + listNameL + "::" + itemCols.Count);
                    WriteLog(": ensureok::" + siteUrl + "::" + listNameL + "::" + itemCols.Count);
                    if (listNameL.Equals("Doc_DocumentInUserView"))
                    {
                        // isLoop is never cleared; the loop ends only through the break when a
                        // batch has fewer than 10000 items, otherwise the same query runs again
                        // and the next batch is moved.
                        while (isLoop)
                        {
                            WriteLog("End move folder site ::" + siteUrl + "::Doc_DocumentInUserView::" +itemCols.Count);
                            foreach (SPListItem item in itemCols)
                            {
                                // Items whose Employee value yields no user id get an empty name
                                // and stay where they are.
                                string folderName = GetFolderName(item);
                                if (string.IsNullOrEmpty(folderName))
                                {
                                    continue;
                                }
                                // Each item goes to its owner's folder, e.g. employee id 42 gives
                                // "User_42/F_Online/", and the folder is ensured before each move.
                                modelCommon.EnsureFolder(folderName + "/" + Folder_Online);
                                modelCommon.MoveItemTo(item, folderName + "/" + Folder_Online + "/");
                            }
                            if (itemCols.Count < 10000)
                            {
                                break;
                            }
                            itemCols = modelCommon.GetAllDocInUserView(sdDate);
                        }
                    }
                    else
                    {
                        while (isLoop)
                        {
                            WriteLog("End move folder site ::" + siteUrl + "::" + listNameL + "::" + itemCols.Count);

                            modelCommon.EnsureFolder(Folder_Online);
                            foreach (SPListItem item in itemCols)
                            {
                                modelCommon.MoveItemTo(item, Folder_Online + "/");
                            }
                            if (itemCols.Count < 10000)
                            {
                                break;
                            }
                            if (listNameL.Equals("Doc_DocumentIn"))
                            {
                                itemCols = modelCommon.GetAllDocumentInFolder("", "PromulgateDate", sdDate);
                            }
                            else
                            {
                                itemCols = modelCommon.GetAllDocumentInFolder("", "Created", sdDate);
                            }
                        }
                    }
                    WriteLog("End move folder site ::" + siteUrl);
                }

            }
            catch (Exception ex)
            {
                WriteLog("RunDataChange:Sync error at site " + siteUrl+ " " + ex.Message + " " + ex.StackTrace);
                Console.WriteLine("ExecuteUpdateStatus::" + siteUrl + ex.Message + ":" + ex.StackTrace);
            }
        }

        private string GetFolderName(int employeeId)
        {
            return "User_" + employeeId;
        }

        /// <summary>
        /// Reads the Employee field as text (empty when null) and converts it with
        /// SharePointHelper.GetIdLookUp; when that yields no value the empty string tells
        /// MoveFolder to skip the item.
        /// </summary>
        private string GetFolderName(SPListItem item)
        {
            string NguoiTaoLink = item["Employee"] != null ? item["Employee"].ToString() : "";
            int? userId = OfficeOne.Util.SharePointHelper.GetIdLookUp(NguoiTaoLink);
            if (userId.HasValue)
            {
                return GetFolderName(userId.Value);
            }
            return string.Empty;
        }



        public static void WriteLog(string msg)
        {
            DateTime dtNow = DateTime.Now;
            // One file per calendar day, named by the yyyyMMdd form of the current date; the
            // StreamWriter opens it in append mode, creating it if absent, and each line starts
            // with the local timestamp.
            string logPath = @"C:\DIV\LogMoveFolderRENRIREN_" + dtNow.ToString("yyyyMMdd") + ".txt";
            using (StreamWriter w = new StreamWriter(logPath, true))
            {
                w.WriteLine(dtNow + "--" + msg);
            }
        }
     }
}
