/*
 * Checks that RunDataChange moves recent items of Y2017 folders into an F_Online folder of the
 * same list and leaves the rest in place. Items 1, 4, 5 and 7 move. Item 1 shows that Y2017 is
 * searched with its subfolders, and item 2 shows that Doc_DocumentIn goes by PromulgateDate rather
 * than Created. Items 3, 6 and 9 show that Y2016 and old items stay, and items 7 and 8 show that
 * Doc_DocumentInUserView items move only with an Employee lookup, into User_<id>/F_Online.
 */
using System;
using System.IO;
using Microsoft.SharePoint;
using RalroVia.WindownService;
using Xunit;

namespace BackEnd.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void RunDataChangeMovesRecentItemsOfY2017FoldersOnline()
        {
            using (Farm farm = new Farm())
            {
                // Dates are set relative to now, one month and seven months back, so the test
                // keeps working as time passes.
                string recent = "Created=" + DateTime.Now.AddMonths(-1).ToString(Farm.DateFormat);
                string old = "Created=" + DateTime.Now.AddMonths(-7).ToString(Farm.DateFormat);
                // "archive" comes before "site1" and holds none of the lists.
                Directory.CreateDirectory(Path.Combine(farm.Root, "archive"));
                farm.Item("site1/Lists/Doc_DocumentIn/Y2017/T01", 1, recent.Replace("Created", "PromulgateDate"));
                farm.Item("site1/Lists/Doc_DocumentIn/Y2017", 2, "PromulgateDate=2016-01-01T00:00:00Z", recent);
                farm.Item("site1/Lists/Doc_DocumentIn/Y2016", 3, recent.Replace("Created", "PromulgateDate"));
                farm.Item("site1/Lists/Doc_DocumentInSendHistory/Y2017", 4, recent);
                farm.Item("site1/Lists/Doc_DocumentDirection/Y2017", 5, recent);
                farm.Item("site1/Lists/Doc_DocumentDirection/Y2017", 6, old);
                farm.Item("site1/Lists/Doc_DocumentInUserView/Y2017", 7, recent, "Employee=12;#Nguyen Van An");
                farm.Item("site1/Lists/Doc_DocumentInUserView/Y2017", 8, recent);
                farm.Item("site1/Lists/Doc_DocumentInUserView/Y2017", 9, old, "Employee=12;#Nguyen Van An");

                new Program(new SPSite("http://localhost/").RootWeb).RunDataChange();

                Assert.All(new[]
                {
                    farm.ItemPath("site1/Lists/Doc_DocumentIn/F_Online", 1),
                    farm.ItemPath("site1/Lists/Doc_DocumentIn/Y2017", 2),
                    farm.ItemPath("site1/Lists/Doc_DocumentIn/Y2016", 3),
                    farm.ItemPath("site1/Lists/Doc_DocumentInSendHistory/F_Online", 4),
                    farm.ItemPath("site1/Lists/Doc_DocumentDirection/F_Online", 5),
                    farm.ItemPath("site1/Lists/Doc_DocumentDirection/Y2017", 6),
                    farm.ItemPath("site1/Lists/Doc_DocumentInUserView/User_12/F_Online", 7),
                    farm.ItemPath("site1/Lists/Doc_DocumentInUserView/Y2017", 8),
                    farm.ItemPath("site1/Lists/Doc_DocumentInUserView/Y2017", 9)
                }, path => Assert.True(File.Exists(path), path));
            }
        }
    }
}
