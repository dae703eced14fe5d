using System;
using System.IO;
using Xunit;

// Every test points SPFARM at a farm of its own: none runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    // A farm folder for the SharePoint stand-in, laid out by a test and deleted after it.
    public sealed class Farm : IDisposable
    {
        /// <summary>
        /// Must equal FarmFolder.DateFormat, or item values written in it read back as strings
        /// rather than DateTime.
        /// </summary>
        public const string DateFormat = "yyyy-MM-ddTHH:mm:ssZ";

        public Farm()
        {
            Root = Path.Combine(Path.GetTempPath(), "farm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            // FarmFolder.Root reads this variable on every access. Dispose clears it, so stub
            // calls after that throw InvalidOperationException.
            Environment.SetEnvironmentVariable("SPFARM", Root);
        }

        public string Root { get; private set; }

        public void Item(string folder, int id, params string[] fields)
        {
            Directory.CreateDirectory(Path.Combine(Root, folder));
            File.WriteAllLines(ItemPath(folder, id), fields);
        }

        public string ItemPath(string folder, int id)
        {
            // The suffix must match SPListItem.FileEnd, or the stub neither finds the item nor
            // reads its ID.
            return Path.Combine(Root, folder, id + "_.000");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SPFARM", null);
            Directory.Delete(Root, true);
        }
    }
}
