using System;
using System.IO;
using Xunit;

// g and the current directory are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SegPro.Tests
{
    /// <summary>
    /// A temporary data folder with the folders the program reads, set as both Context paths.
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        public string Root { get; }

        public TestFolder()
        {
            Root = Path.Combine(Path.GetTempPath(), "segpro-" + Guid.NewGuid().ToString("N"));
            foreach (var folder in new[] { "Images/JsonPalette", "Images/JsonCategory", "Images/JsonPlan", "Images/JsonProfile", "Species" })
            {
                Directory.CreateDirectory(Path.Combine(Root, folder));
            }
            DataAccess.Context.GetLocationPath.LocationPath = Root;
            DataAccess.Context.GetDocumentFolderPath.LocationPath = Root;
        }

        public void Write(string relativePath, string json)
        {
            File.WriteAllText(Path.Combine(Root, relativePath), json);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(Root, true);
        }
    }
}
