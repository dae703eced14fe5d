using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OfficeOne.Base;
using OfficeOne.VSystem.Entity;
using SollaVik.WindownService;
using Xunit;

namespace BackEnd.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// The site1 segment must match the site1 folder that the tests write under.
        /// </summary>
        private const string WebUrl = "http://localhost/site1";

        // List, status field, open value, closed values, date field, the value UpdateStatus writes,
        // and the model's two calls.
        public static IEnumerable<object[]> CloseModels()
        {
            yield return Row("Doc_DocumentIn", "DocumentStatus", "1", new[] { "5", "6" }, "PromulgateDate", "5",
                web => new HDocumentInModel(web).GetAllNotFinish(), (web, id) => new HDocumentInModel(web).UpdateStatus(id));
            yield return Row("Doc_DocumentInUserView", "PrivateStatus", "1", new[] { "5", "6" }, "DocumentIn_x003a_PromulgateDate", "5",
                web => new HDocumentInUserViewModel(web).GetAllNotFinish(), (web, id) => new HDocumentInUserViewModel(web).UpdateStatus(id));
            yield return Row("Doc_DocumentDraftPaper", "DocStatus", "1;#Draft", new[] { "9;#Signed", "10;#Issued" }, "StartSigningDate", "10;#",
                web => new HDocumentDraftPaperModel(web).GetAllNotFinish(), (web, id) => new HDocumentDraftPaperModel(web).UpdateStatus(id));
            yield return Row("Doc_DocumentDraftPaperUserView", "SignStatus", "1", new[] { "9", "10" }, "DocumentDraft_x003a_StartSigning", "10",
                web => new HDocumentDraftPaperUserViewModel(web).GetAllNotFinish(), (web, id) => new HDocumentDraftPaperUserViewModel(web).UpdateStatus(id));
            yield return Row("TK_Task", "TK_TaskStatus", "1", new[] { "2" }, "DateCreate", "2",
                web => new HTK_TaskModel(web).GetAllNotFinish(), (web, id) => new HTK_TaskModel(web).UpdateStatus(id));
            yield return Row("TK_ProcessDetail", "TaskStatus", "1", new[] { "2" }, "TK_Task_x003a_DateCreate", "2",
                web => new HTK_ProcessDetailModel(web).GetAllNotFinish(), (web, id) => new HTK_ProcessDetailModel(web).UpdateStatus(id));
        }

        private static object[] Row(string list, string statusField, string open, string[] closed, string dateField, string written,
            Func<string, IEnumerable<Entity>> getAllNotFinish, Func<string, int, bool> updateStatus)
        {
            // MemberData passes these positionally, so the order must match the theory's
            // parameters.
            return new object[] { list, statusField, open, closed, dateField, written, getAllNotFinish, updateStatus };
        }

        [Theory]
        [MemberData(nameof(CloseModels))]
        public void CloseModelFindsUnfinishedItemsBefore2017AndClosesThem(string list, string statusField, string open, string[] closed,
            string dateField, string written, Func<string, IEnumerable<Entity>> getAllNotFinish, Func<string, int, bool> updateStatus)
        {
            using (Farm farm = new Farm())
            {
                string folder = "site1/Lists/" + list;
                // The subfolder keeps item 1 out of any query that does not search recursively.
                // 20:00 on the last day of 2016 lies just inside the cut-off.
                farm.Item(folder + "/2016", 1, statusField + "=" + open, dateField + "=2016-12-31T20:00:00Z");
                // An item dated exactly 2017-01-01T00:00:00Z must be left out, so the cut-off
                // excludes the first moment of 2017.
                farm.Item(folder, 2, statusField + "=" + open, dateField + "=2017-01-01T00:00:00Z");
                for (int i = 0; i < closed.Length; i++)
                {
                    // Closed items 3 and up are dated inside the window, so only their status
                    // keeps them out.
                    farm.Item(folder, 3 + i, statusField + "=" + closed[i], dateField + "=2016-06-01T00:00:00Z");
                }

                Assert.Equal(new[] { 1 }, getAllNotFinish(WebUrl).Select(entity => entity.ID));

                Assert.True(updateStatus(WebUrl, 1));
                Assert.Contains(statusField + "=" + written, File.ReadAllLines(farm.ItemPath(folder + "/2016", 1)));
                Assert.Empty(getAllNotFinish(WebUrl));
                Assert.False(updateStatus(WebUrl, 0));
                Assert.False(updateStatus(WebUrl, 99));
            }
        }

        [Fact]
        public void GetAlListAgenciesReadsEveryAgencyByID()
        {
            using (Farm farm = new Farm())
            {
                // The padded title is asserted below in trimmed form, so the model must trim
                // Title.
                farm.Item("site1/Lists/DM_Agency", 2, "Title= So Tai chinh ", "Modified=2020-03-04T05:06:07Z", "Index=2", "IsActived=True", "Code=STC");
                // Item 1 has no Code or IsActived and a lowercase "true". ID 2 is written first,
                // yet the list must come back ordered by ID.
                farm.Item("site1/Lists/DM_Agency", 1, "Title=So Noi vu", "Modified=2019-01-02T00:00:00Z", "Index=1", "IsGovement=true");

                List<DM_Agency> agencies = new DM_AgencyTpmModel(WebUrl).GetAlListAgencies();

                Assert.Equal(new[] { 1, 2 }, agencies.Select(agency => agency.ID));
                Assert.Equal("So Tai chinh", agencies[1].Title);
                Assert.Equal(new DateTime(2020, 3, 4, 5, 6, 7), agencies[1].Modified);
                Assert.Equal(2, agencies[1].Index);
                Assert.True(agencies[1].IsActived);
                Assert.False(agencies[1].IsGovement);
                Assert.Equal("STC", agencies[1].Code);
                Assert.True(agencies[0].IsGovement);
                // A missing Code reads as an empty string, not null.
                Assert.Equal("", agencies[0].Code);
            }
        }
    }
}
