/*
 * Loads the program's stored data from folders of JSON and image files under a base path, turns it
 * into lists and view models, and seeds the starting values held on g. Most loaders set the
 * process's current directory to the base path, list one subfolder by relative path, keep files by
 * extension, and deserialize each file with Json.NET before filtering, joining, sorting or picking
 * from the list. Nothing is cached, so every loader call reads the disk again. Plans and profiles
 * are joined against the list from GetAllCategories to fill view models. PDF page images are first
 * listed with numeric names, then loaded as bitmaps in that numeric order.
 */
using Context = DataAccess.Context;
using DataAccess;
using DataAccess.Entity;
using DataAccess.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ixrano.Common
{
    /// <summary>
    /// Holds only static methods. The folder readers change the process-wide current directory, so
    /// any other code that uses relative paths resolves them against whichever folder the last call
    /// chose.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Assigns starting values to the members of g, then loads the palettes. Order matters in
        /// places: VesselHeight is set before HtAdjustment is derived from it, and palettes are
        /// read from disk last. TornadoSeg and CurrentPalette are written by index, not replaced,
        /// so they must already exist with at least 8 and 10 slots.
        /// </summary>
        public static void IntializeDefaultVariables()
        {
            g.IsMetric = false;
            g.IsIso = true;
            g.PricePerRow = 15;
            g.PricePerSegment = 0.2;
            g.PriceFeature = 200;
            g.PriceShipping = 40;
            g.SkillLevel = "advanced";
            g.OuterAlternating = false;
            g.IsFeatureAlternating = false;
            g.DiamondButton = false;
            g.DiamondRows = 0;
            g.AltSpecies1 = 2;
            g.AltSpecies2 = 3;
            g.VesselHeight = 10.0;
            g.ProfileWidth = 10;
            // With VesselHeight at 10.0 this gives 10 / 10.0 = 1.0. The division is done in double
            // because VesselHeight holds a double, so a height of 4.0 would give 2.5 rather than a
            // truncated 2.
            g.HtAdjustment = 10 / g.VesselHeight;
            g.FeatureLinked = true;
            g.TopSpecie = 2;
            g.AccentSpecie = 7;
            g.FeatureThickness = 1.5;
            g.FeatureSegmentSpan = 2;
            g.InnerSegmentSpan = 0;
            g.OuterSegmentSpan = 0;
            g.InnerThicknessUpDown = 0.25;
            g.OuterThicknessUpDown = 0.25;
            g.InnerThicknessUpDownMetric = 6;
            g.OuterThicknessUpDownMetric = 6;
            g.InnerSpecieTextBox = 6;
            g.OuterSpecieTextBox = 6;
            g.NonFeatureAccentThickness = 0.5;
            g.TopSegmentSpan = 0;
            g.IsUpperAccentShown = true;
            g.IsLowerAccentShown = true;
            g.SpeciesNum = 3;
            g.IsBottomSegmented = false;
            g.FeatureSpacerSpecie = 6;
            g.DefRepeatingUnits = 0;
            g.DefRepeatingUnitsTornado = 3;
            g.FeatureSelection = "featurePlusTwo";
            g.TopRowThicknessUpDown = 0.5;
            // All eight TornadoSeg slots are written: 6, 4 and 2 in the first three and zero in
            // the rest, so no earlier value survives in the tail.
            g.TornadoSeg[0] = 6;
            g.TornadoSeg[1] = 4;
            g.TornadoSeg[2] = 2;
            g.TornadoSeg[3] = 0;
            g.TornadoSeg[4] = 0;
            g.TornadoSeg[5] = 0;
            g.TornadoSeg[6] = 0;
            g.TornadoSeg[7] = 0;
            g.DefSpecies = 0;
            g.DefThickness = 0.5;
            g.DefSegments = 24;
            g.DefGap = 4.0;
            g.WallWidth = 0.375;
            g.DefRowType = Row.RowType.open;
            g.DefSegmentSpan = Row.SegmentSpan.normal;
            g.DefPalette = 0;
            g.bowlType = g.BowlType.paintedsegment;
            g.OffsetAtMaxRadius = 0.0;
            g.ProfileComplete = false;
            g.BaseThickness = 0.5;
            // TopRows, BaseRows and NonFeatureRows get new lists rather than being cleared, so
            // rows edited before this call are dropped. Any code still holding the old lists keeps
            // its own copy.
            g.TopRows = new List<Row>()
            {
                new Row { Species = 6,  rowType = Row.RowType.rowDefault },
                new Row { rowType = Row.RowType.rowDefault,  Species = 1 },
            };

            g.BaseRows = new List<Row>()
            {
                new Row { rowType = Row.RowType.disk, Species = 1,  Thickness = 0.5 },
                new Row {Species = 6,rowType = Row.RowType.rowDefault,  Thickness = 0.5 },
            };

            g.NonFeatureRows = new List<Row>();
            // A new Row is created on each pass, so the five open rows are separate objects and
            // editing one leaves the others unchanged.
            for (int i = 0; i < 5; i++)
            {
                g.NonFeatureRows.Add(new Row { Thickness = 0.5, rowType = Row.RowType.open, Species = 1,  segmentSpan = Row.SegmentSpan.normal });
            }

            g.Palettes = GetAllPalettes();
            // With no palette files, CurrentPalette keeps whatever it held before. Otherwise its
            // ten slots copy Specie0 to Specie9 of the palette with the lowest PaletteId, because
            // GetAllPalettes sorts ascending.
            if (g.Palettes.Count > 0)
            {
                g.CurrentPalette[0] = g.Palettes[0].Specie0;
                g.CurrentPalette[1] = g.Palettes[0].Specie1;
                g.CurrentPalette[2] = g.Palettes[0].Specie2;
                g.CurrentPalette[3] = g.Palettes[0].Specie3;
                g.CurrentPalette[4] = g.Palettes[0].Specie4;
                g.CurrentPalette[5] = g.Palettes[0].Specie5;
                g.CurrentPalette[6] = g.Palettes[0].Specie6;
                g.CurrentPalette[7] = g.Palettes[0].Specie7;
                g.CurrentPalette[8] = g.Palettes[0].Specie8;
                g.CurrentPalette[9] = g.Palettes[0].Specie9;
                g.Palettes = GetAllPalettes();
            }
        }
        /// <summary>
        /// Re-encodes the image into the requested format in memory and returns the encoded bytes.
        /// ToArray copies the stream's contents out before the stream is disposed.
        /// </summary>
        private static byte[] ImageToByte(Image image, ImageFormat format)
        {
            using (var ms = new MemoryStream())
            {
                image.Save(ms, format);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Rebuilds g.Species from the image files in the Species folder under the document folder
        /// path, a different base from the one the other loaders use. Every image is stored as JPEG
        /// bytes whatever its file type. The extension tests are case-sensitive, so a file ending
        /// in .JPG is skipped.
        /// </summary>
        public static void GetFileNames()
        {
            g.Species = new List<Specie>();
            // SetCurrentDirectory affects the whole process, and GetFiles below resolves "Species"
            // against it.
            Directory.SetCurrentDirectory(Context.GetDocumentFolderPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Species", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".jpg") || (path.EndsWith(".bmp")) || (path.EndsWith(".gif")) || (path.EndsWith(".png")))
                {
                    // GetFiles returns each path with the folder name and one separator in front,
                    // 8 characters in all, so "Species\oak.png" becomes "oak.png".
                    string filename = path.Substring(8);
                    using Image image = new Bitmap($"{Context.GetDocumentFolderPath.LocationPath}\\Species\\" + filename);
                    // The bitmap is disposed at the end of each pass by the using declaration,
                    // after its bytes have been copied into the new Specie.
                    g.Species.Add(new Specie() { Filename = filename, Image = ImageToByte(image, ImageFormat.Jpeg) });
                }
            }
        }
        /// <summary>
        /// Returns the PlanImagePath of the first plan in each JSON file under Images/JsonPlan, in
        /// the order GetFiles lists the files. Unlike GetAllPlans, this leaves files without a Plan
        /// list on disk.
        /// </summary>
        public static List<string> GetAllPlansImages()
        {
            List<string> lstPlanImagePaths = new List<string>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonPlan", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {     
                        var plans = JsonConvert.DeserializeObject<NewPlan>(r.ReadToEnd());
                        // Only the first entry of each file's Plan list is taken, and a file
                        // without a Plan list is skipped.
                        if (plans.Plan != null)
                        {
                            lstPlanImagePaths.Add(plans.Plan[0].PlanImagePath);
                        }
                    }
                }
            }
            return lstPlanImagePaths;
        }
        /// <summary>
        /// Loads the first plan from each plan file and deletes plan files whose Plan list is
        /// missing. It then joins the plans with the categories and filters them. A zero categoryId
        /// or rating means no filter on that field. The branches use inner joins, which drop plans
        /// whose CategoryId matches no category, or left joins, which keep them under the name "No
        /// Category".
        /// </summary>
        public static List<PlanViewModel> GetAllPlans(int categoryId, int rating)
        {
            List<Plan> lstPlans = new List<Plan>();
            List<PlanViewModel> lstPlanViewModels = new List<PlanViewModel>();
            // The base path is joined directly to each stored PlanImagePath, with no separator
            // added, to form PlanImagePath in the view model. ShortPlanImagePath keeps the stored
            // form.
            var filePath = Context.GetLocationPath.LocationPath;
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonPlan", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                       var plans = JsonConvert.DeserializeObject<NewPlan>(r.ReadToEnd());                     
                                        
                        if (plans.Plan != null)
                        {
                            lstPlans.Add((plans).Plan[0]);
                        }
                        else
                        {
                            // The reader must be closed before the delete, because an open
                            // StreamReader keeps the file in use.
                            r.Close();
                            // path is relative, for example "Images/JsonPlan\x.json", so it is joined
                            // onto LocationPath to name the file to delete.
                            var fullPath = Context.GetLocationPath.LocationPath + "//" + path;
                            if (File.Exists(fullPath))
                            {
                                File.Delete(fullPath);
                            }
                            continue;
                        }
                        
                    }
                }
            }
            List<Category> lstCategory = GetAllCategories();

            // Category only. This is an inner join, so a plan whose category file is absent is
            // dropped. If two category files share a CategoryId, each matching plan appears once
            // per file.
            if (categoryId > 0 && rating == 0)
            {
                lstPlanViewModels = (from p in lstPlans
                                     join c in lstCategory
                                     on p.CategoryId equals c.CategoryId
                                     where p.CategoryId == categoryId
                                     select new PlanViewModel
                                     {
                                         PlanId = p.PlanId,
                                         PlanName = p.PlanName,
                                         PaintedSegments = p.PaintedSegments,
                                         PlanImagePath = filePath + p.PlanImagePath,
                                         ShortPlanImagePath = p.PlanImagePath,
                                         IsActive = p.IsActive,
                                         LastModifiedDate = p.LastModifiedDate,
                                         CategoryId = p.CategoryId,
                                         CategoryName = c.CategoryName,
                                         PlanRating = p.PlanRating,
                                         ProfileId = p.ProfileId.ToString(),
                                         SavedFileName = p.SavedFileName
                                     }).ToList();
            }
            else if (categoryId == 0 && rating > 0)
            {
                // Rating only. This is a left join, so plans with no matching category still
                // appear, with subCat null and the name "No Category".
                lstPlanViewModels = (from p in lstPlans
                                     join c in lstCategory
                                     on p.CategoryId equals c.CategoryId into cat
                                     from subCat in cat.DefaultIfEmpty()
                                     where p.PlanRating == rating
                                     select new PlanViewModel
                                     {
                                         PlanId = p.PlanId,
                                         PlanName = p.PlanName,
                                         PaintedSegments = p.PaintedSegments,
                                         PlanImagePath = filePath + p.PlanImagePath,
                                         ShortPlanImagePath = p.PlanImagePath,
                                         IsActive = p.IsActive,
                                         LastModifiedDate = p.LastModifiedDate,
                                         CategoryId = p.CategoryId,
                                         CategoryName = subCat == null ? "No Category" : subCat.CategoryName,
                                         PlanRating = p.PlanRating,
                                         ProfileId = p.ProfileId.ToString(),
                                         SavedFileName = p.SavedFileName
                                     }).ToList();
            }
            else if (categoryId > 0 && rating > 0)
            {
                // Both filters. This is an inner join again, so a plan needs a known category as
                // well as matching both values.
                lstPlanViewModels = (from p in lstPlans
                                     join c in lstCategory
                                     on p.CategoryId equals c.CategoryId
                                     where (p.CategoryId == categoryId && p.PlanRating == rating)
                                     select new PlanViewModel
                                     {
                                         PlanId = p.PlanId,
                                         PlanName = p.PlanName,
                                         PaintedSegments = p.PaintedSegments,
                                         PlanImagePath = filePath + p.PlanImagePath,
                                         ShortPlanImagePath = p.PlanImagePath,
                                         IsActive = p.IsActive,
                                         LastModifiedDate = p.LastModifiedDate,
                                         CategoryId = p.CategoryId,
                                         CategoryName = c.CategoryName,
                                         PlanRating = p.PlanRating,
                                         ProfileId = p.ProfileId.ToString(),
                                         SavedFileName = p.SavedFileName
                                     }).ToList();
            }
            else
            {
                // Reached when both values are zero, and also for any negative value. For example,
                // categoryId -1 with rating 3 fails all three earlier tests and returns every plan
                // unfiltered.
                lstPlanViewModels = (from p in lstPlans
                                     join c in lstCategory
                                     on p.CategoryId equals c.CategoryId into cat
                                     from subCat in cat.DefaultIfEmpty()
                                     select new PlanViewModel
                                     {
                                         PlanId = p.PlanId,
                                         PlanName = p.PlanName,
                                         PaintedSegments = p.PaintedSegments,
                                         PlanImagePath = filePath + p.PlanImagePath,
                                         ShortPlanImagePath = p.PlanImagePath,
                                         IsActive = p.IsActive,
                                         LastModifiedDate = p.LastModifiedDate,
                                         CategoryId = p.CategoryId,
                                         CategoryName = subCat == null ? "No Category" : subCat.CategoryName,
                                         PlanRating = p.PlanRating,
                                         ProfileId = p.ProfileId.ToString(),
                                         SavedFileName=p.SavedFileName
                                     }).ToList();             
            }
            return lstPlanViewModels;           
        }

        //palette
        public static List<Palette> GetAllPalettes()
        {
            // Reads every palette JSON file and skips files that deserialize to null. It sorts by
            // PaletteId ascending, so index 0 holds the lowest id, which IntializeDefaultVariables
            // takes as the current palette.
            List<Palette> lstPalette = new List<Palette>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonPalette", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var palette = JsonConvert.DeserializeObject<Palette>(r.ReadToEnd());
                        if (palette != null)
                        {
                            lstPalette.Add(palette);
                        }
                    }
                }
            }
            return lstPalette.OrderBy(x => x.PaletteId).ToList();
        }

        /// <summary>
        /// Opens the image at filePath and saves it again in its own RawFormat to get its bytes. It
        /// writes those bytes as one Base64 string to a .txt file named newFileName in a fixed
        /// output folder, and File.CreateText replaces any file of that name.
        /// </summary>
        private static void SetImagePathInJson(string filePath, string newFileName, string path)
        {

            using (Image image = Image.FromFile(filePath))
            {
                using (MemoryStream m = new MemoryStream())
                {
                    image.Save(m, image.RawFormat);
                    byte[] imageBytes = m.ToArray();

                    // Convert byte[] to Base64 String
                    string base64String = Convert.ToBase64String(imageBytes);
                    using (StreamWriter sw = File.CreateText($@"E:\projects\BowlBuilder\ixrano\BowlBuilder\bin\Debug\Images\UpdatedProfileAfterMerge\{newFileName}.txt"))
                    {
                        var serializer = new Newtonsoft.Json.JsonSerializer();
                        // Serialize writes the value as a JSON string, so the file holds the
                        // Base64 text wrapped in double quotes rather than bare Base64.
                        serializer.Serialize(sw, base64String);

                    }
                }
            }

        }



        //profile
        public static List<string> GetAllProfilesImages()
        {
            // Returns the ProfileImagePath of the first profile in each JSON file under
            // Images/JsonProfile. Each file is expected to hold a non-empty Profile list, since
            // index 0 is read directly.
            List<string> lstProfileImagePaths = new List<string>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonProfile", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var profile = JsonConvert.DeserializeObject<NewProfile>(r.ReadToEnd());
                        lstProfileImagePaths.Add(profile.Profile[0].ProfileImagePath.ToString());
                    }
                }
            }
            return lstProfileImagePaths;
        }
        /// <summary>
        /// Uses the same filter rules as GetAllPlans: a zero categoryId or rating disables that
        /// filter, category filters use inner joins and the rest use left joins. Each branch
        /// returns at once. No files are deleted here. A profile whose ProfileName is empty is
        /// shown by its ProfileId; a null name passes through unchanged.
        /// </summary>
        public static List<ProfileViewModel> GetAllProfiles(int categoryId, int rating)
        {
            List<Profile> lstProfile = new List<Profile>();
            var filePath = Context.GetLocationPath.LocationPath;
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonProfile", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var profile = JsonConvert.DeserializeObject<NewProfile>(r.ReadToEnd());
                        lstProfile.Add((profile).Profile[0]);
                    }
                }
            }

            List<Category> lstCategory = GetAllCategories();

            if (categoryId > 0 && rating == 0)
            {
                // Inner join: a profile whose CategoryId matches no category file is left out, and
                // c.CategoryId here always equals the profile's own CategoryId.
                return (from p in lstProfile
                            join c in lstCategory
                            on p.CategoryId equals c.CategoryId
                            where p.CategoryId == categoryId
                            select new ProfileViewModel
                            {
                                ProfileId = p.ProfileId,
                                ProfileImagePath = filePath + p.ProfileImagePath,
                                ShortProfileImagePath = p.ProfileImagePath,
                                ProfileName = p.ProfileName == "" ? p.ProfileId.ToString() : p.ProfileName,
                                ProfileRating = p.ProfileRating,
                                CategoryId = c.CategoryId,
                                LastModifiedDate = p.LastModifiedDate,
                                IsActive = p.IsActive,
                                CategoryName = c.CategoryName,
                                SavedFileName=p.SavedFileName
                            }).ToList();
            }
            if (categoryId == 0 && rating > 0)
            {
                // Left join: a profile with no matching category gets CategoryId 0 and the name
                // "(No category)", even when its own CategoryId is non-zero. The plan list uses
                // "No Category" for the same case.
                return (from p in lstProfile
                            join c in lstCategory
                            on p.CategoryId equals c.CategoryId into cs
                            from c in cs.DefaultIfEmpty()
                            where p.ProfileRating == rating
                            select new ProfileViewModel
                            {
                                ProfileId = p.ProfileId,
                                ProfileImagePath = filePath + p.ProfileImagePath,
                                ShortProfileImagePath = p.ProfileImagePath,
                                ProfileName = p.ProfileName == "" ? p.ProfileId.ToString() : p.ProfileName,
                                ProfileRating = p.ProfileRating,
                                CategoryId = c == null ? 0 : c.CategoryId,
                                LastModifiedDate = p.LastModifiedDate,
                                IsActive = p.IsActive,
                                CategoryName = c == null ? "(No category)" : c.CategoryName,
                                SavedFileName=p.SavedFileName
                            }).ToList();
            }
            // Both filters with an inner join, so only profiles with a known category that match
            // both values are returned.
            if (categoryId > 0 && rating > 0)
            {
                return (from p in lstProfile
                            join c in lstCategory
                            on p.CategoryId equals c.CategoryId
                            where (p.CategoryId == categoryId && p.ProfileRating == rating)
                            select new ProfileViewModel
                            {
                                ProfileId = p.ProfileId,
                                ProfileImagePath = filePath + p.ProfileImagePath,
                                ShortProfileImagePath = p.ProfileImagePath,
                                ProfileName = p.ProfileName == "" ? p.ProfileId.ToString() : p.ProfileName,
                                ProfileRating = p.ProfileRating,
                                CategoryId = c.CategoryId,
                                LastModifiedDate = p.LastModifiedDate,
                                IsActive = p.IsActive,
                                CategoryName = c.CategoryName,
                                SavedFileName = p.SavedFileName
                            }).ToList();
            }
            // Reached when both values are zero, and for negative values. It returns every
            // profile, using the same left-join fallbacks as the rating-only branch.
            return (from p in lstProfile
                    join c in lstCategory
                    on p.CategoryId equals c.CategoryId into cs
                    from c in cs.DefaultIfEmpty()
                    select new ProfileViewModel
                    {
                        ProfileId = p.ProfileId,
                        ProfileImagePath = filePath + p.ProfileImagePath,
                        ShortProfileImagePath = p.ProfileImagePath,
                        ProfileName = p.ProfileName == "" ? p.ProfileId.ToString() : p.ProfileName,
                        ProfileRating = p.ProfileRating,
                        CategoryId = c == null ? 0 : c.CategoryId,
                        LastModifiedDate = p.LastModifiedDate,
                        IsActive = p.IsActive,
                        CategoryName = c == null ? "(No category)" : c.CategoryName,
                        SavedFileName = p.SavedFileName
                    }).ToList();
        }
        /// <summary>
        /// Returns every category in the order GetFiles lists the files, unsorted. Both view-model
        /// builders call it, so it is read again on each of their calls.
        /// </summary>
        public static List<Category> GetAllCategories()
        {
            List<Category> lstCategory = new List<Category>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonCategory", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var category = JsonConvert.DeserializeObject<Category>(r.ReadToEnd());
                        lstCategory.Add(category);
                    }
                }
            }
            return lstCategory;
        }

        //Max Category
        public static Category GetMaxCategory()
        {
            // Returns the category with the highest CategoryId, or null when the folder holds no
            // JSON files. On a tie, the file listed first wins, because OrderByDescending keeps
            // the original order of equal keys.
            List<Category> lstCategory = new List<Category>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonCategory", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var category = JsonConvert.DeserializeObject<Category>(r.ReadToEnd());
                        lstCategory.Add(category);
                    }
                }
            }

            return lstCategory.OrderByDescending(u => u.CategoryId).FirstOrDefault();
        }

        /// <summary>
        /// Takes the first profile from each profile file before ranking them, so later entries in
        /// a file's Profile list are never considered. The result is null when the folder holds no
        /// JSON files.
        /// </summary>
        public static Profile GetMaxProfile()
        {
            List<Profile> lstProfile = new List<Profile>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonProfile", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var profile = JsonConvert.DeserializeObject<NewProfile>(r.ReadToEnd());
                        lstProfile.Add((profile).Profile[0]);
                    }
                }
            }

            // Profile.ProfileId is a string (GetProfileByProfileId compares it with a string).
            // Digits in it compare as numbers, so "Profile10" ranks above "Profile9".
            return lstProfile.OrderByDescending(u => u.ProfileId, StringComparer.Create(CultureInfo.CurrentCulture, CompareOptions.NumericOrdering)).FirstOrDefault();
        }

        /// <summary>
        /// Reads every profile file and returns the first profile whose ProfileName matches
        /// exactly, case included, or null if none does. If two files share a name, the one
        /// GetFiles lists later is never returned.
        /// </summary>
        public static Profile GetProfileByProfileName(string profileName)
        {
            List<Profile> lstProfile = new List<Profile>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonProfile", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var profile = JsonConvert.DeserializeObject<NewProfile>(r.ReadToEnd());
                        lstProfile.Add((profile).Profile[0]);
                    }
                }
            }

            return lstProfile.Where(u => u.ProfileName == profileName).FirstOrDefault();
        }


        /// <summary>
        /// Same steps as GetProfileByProfileName, but matches ProfileId by exact string equality,
        /// returning the first hit in file order or null.
        /// </summary>
        public static Profile GetProfileByProfileId(string profileId)
        {
            List<Profile> lstProfile = new List<Profile>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonProfile", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var profile = JsonConvert.DeserializeObject<NewProfile>(r.ReadToEnd());
                        lstProfile.Add((profile).Profile[0]);
                    }
                }
            }

            return lstProfile.Where(u => u.ProfileId == profileId).FirstOrDefault();
        }

        /// <summary>
        /// Picks the plan whose PlanName sorts last under the default culture-aware string
        /// comparer, not by any id. Digits compare one character at a time, so "Plan9" ranks above
        /// "Plan10". The result is null when no file holds a Plan list.
        /// </summary>
        public static DataAccess.Entity.Plan GetMaxPlan()
        {
            List<Plan> lstPlans = new List<Plan>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonPlan", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var plans = JsonConvert.DeserializeObject<NewPlan>(r.ReadToEnd());
                        if (plans.Plan != null)
                        {
                            lstPlans.Add((plans).Plan[0]);
                        }
                    }
                }
            }
            return lstPlans.OrderByDescending(u => u.PlanName).FirstOrDefault();
        }

        /// <summary>
        /// Returns the first plan, in file order, whose PlanName equals planName exactly, or null.
        /// Files without a Plan list are skipped.
        /// </summary>
        public static DataAccess.Entity.Plan GetPlanByPlanName(string planName)
        {
            List<Plan> lstPlans = new List<Plan>();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/JsonPlan", "*.*");

            foreach (string path in filePaths)
            {
                if (path.EndsWith(".json") && File.Exists(path))
                {
                    using (StreamReader r = new StreamReader(path))
                    {
                        var plans = JsonConvert.DeserializeObject<NewPlan>(r.ReadToEnd());
                        if (plans.Plan != null)
                        {
                            lstPlans.Add((plans).Plan[0]);
                        }
                    }
                }
            }
            return lstPlans.Where(u => u.PlanName == planName).FirstOrDefault();
        }

        /// <summary>
        /// Lists the image files directly inside Images/PDF, not in its subfolders, and pairs each
        /// path with the number in its file name.
        /// </summary>
        public static List<PDFFilePath> GetImagesFromPDFFolder()
        {
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/PDF", "*.*");
            var details = new List<PDFFilePath>();
            foreach (string path in filePaths)
            {
                if (path.EndsWith(".jpg") || (path.EndsWith(".bmp")) || (path.EndsWith(".gif")) || (path.EndsWith(".png")))
                {
                    // Cutting the 11-character prefix "Images/PDF" plus a separator turns
                    // "Images/PDF\3.png" into "3.png", so the name is 3. Convert.ToInt32 throws
                    // FormatException for a name that is not an integer, such as "cover.png".
                    details.Add(new PDFFilePath(Convert.ToInt32(Path.GetFileNameWithoutExtension(path.Substring(11))), path));
                }
            }
            return details;
        }

        /// <summary>
        /// Same as GetImagesFromPDFFolder, but for the UpdatedImages subfolder.
        /// </summary>
        public static List<PDFFilePath> GetImagesFromPDFLatestFolder()
        {
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles("Images/PDF/UpdatedImages", "*.*");
            var details = new List<PDFFilePath>();
            foreach (string path in filePaths)
            {
                if (path.EndsWith(".jpg") || (path.EndsWith(".bmp")) || (path.EndsWith(".gif")) || (path.EndsWith(".png")))
                {
                    // The same 11-character cut leaves "UpdatedImages\5.png" here.
                    // GetFileNameWithoutExtension drops the folder part and gives 5, while the
                    // full relative path is kept for GetImagesForPDF.
                    details.Add(new PDFFilePath(Convert.ToInt32(Path.GetFileNameWithoutExtension(path.Substring(11))), path));
                }
            }
            return details;
        }

        /// <summary>
        /// Loads one Bitmap per page in ascending numeric Name order, so page 2 comes before page
        /// 10. The bitmaps are not disposed here; they stay open and belong to the caller.
        /// </summary>
        public static List<Image> GetImagesForPDF(List<PDFFilePath> pdfFilePaths)
        {
            var images = new List<Image>();
            foreach (PDFFilePath page in pdfFilePaths.OrderBy(a => a.Name))
            {
                if (page.ImagePath.EndsWith(".jpg") || (page.ImagePath.EndsWith(".bmp")) || (page.ImagePath.EndsWith(".gif")) || (page.ImagePath.EndsWith(".png")))
                {
                    // Cuts the same 11-character prefix, then rebuilds the path under Images\PDF.
                    // For "Images/PDF/UpdatedImages\5.png" this leaves "UpdatedImages\5.png" and
                    // loads base\Images\PDF\UpdatedImages\5.png, so entries from either listing
                    // resolve correctly.
                    string relativePath = page.ImagePath.Substring(11);
                    images.Add(new Bitmap($"{Context.GetLocationPath.LocationPath}\\" + $"Images\\PDF\\" + relativePath));
                }
            }
            return images;
        }

        /// <summary>
        /// Takes the same steps as GetImagesForPDF and gives the same result for the same input
        /// list, including entries from the UpdatedImages listing.
        /// </summary>
        public static List<Image> GetImagesForPDFLatest(List<PDFFilePath> pdfFilePaths)
        {
            var images = new List<Image>();
            foreach (PDFFilePath page in pdfFilePaths.OrderBy(a => a.Name))
            {
                if (page.ImagePath.EndsWith(".jpg") || (page.ImagePath.EndsWith(".bmp")) || (page.ImagePath.EndsWith(".gif")) || (page.ImagePath.EndsWith(".png")))
                {
                    string relativePath = page.ImagePath.Substring(11);
                    images.Add(new Bitmap($"{Context.GetLocationPath.LocationPath}\\" + $"Images\\PDF\\" + relativePath));
                }
            }
            return images;
        }
    }
}
