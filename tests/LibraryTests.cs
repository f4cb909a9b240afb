/*
 * Builds a throwaway library of category, plan and profile JSON files and checks how Helper lists,
 * filters and looks them up in the folder that TestFolder sets as the Context paths. Each test
 * creates its own folder through Library or TestFolder and disposes it, so files written in one
 * test never reach another. Category 0 and rating 0 act as no filter. Lookups that match nothing
 * return null. Further checks cover enum values read back by number and palette loading into g.
 */
using System.IO;
using System.Linq;
using ixrano.Common;
using Xunit;

namespace SegPro.Tests
{
    /// <summary>
    /// The plan and profile library, categories and palettes, read through Helper as the program
    /// reads them.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Builds a plan file with one entry in its Plan array; the name serves as PlanId, PlanName
        /// and SavedFileName, and every plan points at Profile1. The image path is relative, so the
        /// tests can check that Helper prefixes it with the folder root.
        /// </summary>
        private static string PlanJson(string name, int category, int rating)
        {
            return "{\"Plan\":[{\"PlanId\":\"" + name + "\",\"PlanName\":\"" + name + "\",\"ProfileId\":\"Profile1\",\"PlanImagePath\":\"/Images/Plan/" + name + ".jpg\",\"CategoryId\":" + category + ",\"PlanRating\":" + rating + ",\"SavedFileName\":\"" + name + "\"}],\"BowlType\":1}";
        }

        /// <summary>
        /// Keeps the id and the display name apart so that lookups by name and by id can be told
        /// apart; ProfilePoint stays empty.
        /// </summary>
        private static string ProfileJson(string id, string name, int category, int rating)
        {
            return "{\"Profile\":[{\"ProfileId\":\"" + id + "\",\"ProfileName\":\"" + name + "\",\"ProfileImagePath\":\"/Images/Profile/" + id + ".jpg\",\"CategoryId\":" + category + ",\"ProfileRating\":" + rating + ",\"SavedFileName\":\"" + id + "\"}],\"ProfilePoint\":[]}";
        }

        /// <summary>
        /// PlanD's category 9 and Profile3's category 7 have no category file, and Profile3 has an
        /// empty name, so the fallbacks can be checked. The caller owns the returned folder and
        /// must dispose it.
        /// </summary>
        private static TestFolder Library()
        {
            var folder = new TestFolder();
            folder.Write("Images/JsonCategory/Bowls.json", "{\"CategoryId\":1,\"CategoryName\":\"Bowls\",\"IsActive\":true}");
            folder.Write("Images/JsonCategory/Vases.json", "{\"CategoryId\":2,\"CategoryName\":\"Vases\",\"IsActive\":true}");
            folder.Write("Images/JsonPlan/a.json", PlanJson("PlanA", 1, 5));
            folder.Write("Images/JsonPlan/b.json", PlanJson("PlanB", 2, 5));
            folder.Write("Images/JsonPlan/c.json", PlanJson("PlanC", 1, 3));
            folder.Write("Images/JsonPlan/d.json", PlanJson("PlanD", 9, 5));
            folder.Write("Images/JsonProfile/a.json", ProfileJson("Profile1", "Profile 1", 1, 4));
            folder.Write("Images/JsonProfile/b.json", ProfileJson("Profile2", "Profile 2", 2, 4));
            folder.Write("Images/JsonProfile/c.json", ProfileJson("Profile3", "", 7, 2));
            return folder;
        }

        /// <summary>
        /// Category 1 keeps PlanA and PlanC, rating 5 drops PlanC (rated 3), and both filters
        /// together leave only PlanA.
        /// </summary>
        [Theory]
        [InlineData(1, 0, "PlanA PlanC")]
        [InlineData(0, 5, "PlanA PlanB PlanD")]
        [InlineData(1, 5, "PlanA")]
        [InlineData(0, 0, "PlanA PlanB PlanC PlanD")]
        public void PlansAreFilteredByCategoryAndRating(int category, int rating, string expected)
        {
            using (var folder = Library())
            {
                // Sorted by name so that the order of the folder listing does not matter.
                var plans = Helper.GetAllPlans(category, rating).OrderBy(p => p.PlanName).ToList();

                Assert.Equal(expected, string.Join(" ", plans.Select(p => p.PlanName)));
                Assert.All(plans, p => Assert.StartsWith(folder.Root, p.PlanImagePath));
                if (category == 0)
                {
                    // Category 9 has no file, so Helper labels PlanD as No Category.
                    Assert.Equal("No Category", plans.Single(p => p.PlanName == "PlanD").CategoryName);
                }
            }
        }

        [Fact]
        public void APlanFileWithoutPlansIsSkippedAndDeletedWhenListed()
        {
            using (var folder = Library())
            {
                // A file with no Plan array is skipped by each call below, and once GetAllPlans
                // has listed the folder the file no longer exists.
                folder.Write("Images/JsonPlan/empty.json", "{\"BowlType\":1}");

                Assert.Equal(4, Helper.GetAllPlansImages().Count);
                Assert.Equal("PlanD", Helper.GetMaxPlan().PlanName);
                Assert.Equal("PlanA", Helper.GetPlanByPlanName("PlanA").PlanName);

                Assert.Equal(4, Helper.GetAllPlans(0, 0).Count);
                Assert.False(File.Exists(Path.Combine(folder.Root, "Images/JsonPlan/empty.json")));
            }
        }

        /// <summary>
        /// Category 2 matches only Profile2; rating 4 drops Profile3, which is rated 2.
        /// </summary>
        [Theory]
        [InlineData(2, 0, "Profile2")]
        [InlineData(0, 4, "Profile1 Profile2")]
        [InlineData(1, 4, "Profile1")]
        [InlineData(0, 0, "Profile1 Profile2 Profile3")]
        public void ProfilesAreFilteredByCategoryAndRating(int category, int rating, string expected)
        {
            using (Library())
            {
                var profiles = Helper.GetAllProfiles(category, rating).OrderBy(p => p.ProfileId).ToList();

                Assert.Equal(expected, string.Join(" ", profiles.Select(p => p.ProfileId)));
                if (category == 0 && rating == 0)
                {
                    // Profile3 has an empty name and a category with no file, so Helper gives it
                    // its id as name, the label (No category) and CategoryId 0.
                    var unnamed = profiles.Single(p => p.ProfileId == "Profile3");
                    Assert.Equal("Profile3", unnamed.ProfileName);
                    Assert.Equal("(No category)", unnamed.CategoryName);
                    Assert.Equal(0, unnamed.CategoryId);
                }
            }
        }

        [Fact]
        public void CategoriesAreListedAndTheHighestIdFound()
        {
            using (var folder = Library())
            {
                // Names are sorted before comparing, so the file order does not matter.
                Assert.Equal(new[] { "Bowls", "Vases" }, Helper.GetAllCategories().Select(c => c.CategoryName).OrderBy(n => n).ToArray());
                Assert.Equal(2, Helper.GetMaxCategory().CategoryId);

                // With both category files gone there is no maximum, and GetMaxCategory returns
                // null.
                File.Delete(Path.Combine(folder.Root, "Images/JsonCategory/Bowls.json"));
                File.Delete(Path.Combine(folder.Root, "Images/JsonCategory/Vases.json"));
                Assert.Null(Helper.GetMaxCategory());
            }
        }

        [Fact]
        public void PlansAndProfilesAreFoundByNameAndId()
        {
            using (var folder = Library())
            {
                Assert.Equal("Profile2", Helper.GetProfileByProfileName("Profile 2").ProfileId);
                Assert.Equal("Profile 1", Helper.GetProfileByProfileId("Profile1").ProfileName);
                // The name lookup is case-sensitive, so lower-case profile 2 finds nothing.
                Assert.Null(Helper.GetProfileByProfileName("profile 2"));
                Assert.Equal("Profile3", Helper.GetMaxProfile().ProfileId);
                Assert.Equal(2, Helper.GetPlanByPlanName("PlanB").CategoryId);
                Assert.Null(Helper.GetPlanByPlanName("Nothing"));
                Assert.Equal("PlanD", Helper.GetMaxPlan().PlanName);

                // Profile10 then becomes the maximum although plain string order would put
                // Profile3 after it, so the maximum is not taken by string order of the ids.
                folder.Write("Images/JsonProfile/d.json", ProfileJson("Profile10", "Profile 10", 1, 0));
                Assert.Equal("Profile10", Helper.GetMaxProfile().ProfileId);
            }
        }

        [Fact]
        public void SavedRowTypesAndSpansReadBackByTheirNumbers()
        {
            // Only deserializes, so no folder is needed.
            var plan = Newtonsoft.Json.JsonConvert.DeserializeObject<DataAccess.NewPlan>(
                "{\"Rows\":[{\"rowType\":1,\"segmentSpan\":2},{\"rowType\":6,\"segmentSpan\":3}],\"DefRowType\":2}");

            // In join order, rowType 1 reads as closed, segmentSpan 2 as thin, rowType 6 as disk,
            // segmentSpan 3 as verythin and DefRowType 2 as open.
            Assert.Equal("closed thin disk verythin open", string.Join(" ", plan.Rows[0].rowType, plan.Rows[0].segmentSpan,
                plan.Rows[1].rowType, plan.Rows[1].segmentSpan, plan.DefRowType));
        }

        [Fact]
        public void DefaultsLoadThePaletteWithTheLowestId()
        {
            using (var folder = new TestFolder())
            {
                // PaletteId 1 is the lowest, so its Specie0 and Specie9 fill slots 0 and 9 of
                // g.CurrentPalette, and g.Palettes comes back ordered by id.
                folder.Write("Images/JsonPalette/b.json", "{\"PaletteId\":2,\"Name\":\"Dark\",\"Specie0\":\"Walnut.png\",\"Specie9\":\"Ebony.png\"}");
                folder.Write("Images/JsonPalette/a.json", "{\"PaletteId\":1,\"Name\":\"Light\",\"Specie0\":\"Maple.png\",\"Specie9\":\"Holly.png\"}");

                Helper.IntializeDefaultVariables();

                Assert.Equal("Maple.png", g.CurrentPalette[0]);
                Assert.Equal("Holly.png", g.CurrentPalette[9]);
                Assert.Equal(new[] { 1, 2 }, g.Palettes.Select(p => p.PaletteId).ToArray());
                Assert.Equal(ixrano.Row.RowType.disk, g.BaseRows[0].rowType);
            }
        }
    }
}
