using System;

namespace DataAccess.Entity
{
    /// <summary>
    /// Ten species, each the file name of a picture in the Species folder.
    /// </summary>
    public class Palette
    {
        public int PaletteId { get; set; }
        public string Name { get; set; }
        public string Specie0 { get; set; }
        public string Specie1 { get; set; }
        public string Specie2 { get; set; }
        public string Specie3 { get; set; }
        public string Specie4 { get; set; }
        public string Specie5 { get; set; }
        public string Specie6 { get; set; }
        public string Specie7 { get; set; }
        public string Specie8 { get; set; }
        public string Specie9 { get; set; }
        public bool IsActive { get; set; }
        public DateTime LastModifiedDate { get; set; }
    }
}
