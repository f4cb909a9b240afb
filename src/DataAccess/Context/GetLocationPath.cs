using System;

namespace DataAccess.Context
{
    /// <summary>
    /// The folder of the program's data (the Images folders), with no trailing separator. It is
    /// the program's own folder, where the build copies the shipped data, unless set otherwise.
    /// </summary>
    public static class GetLocationPath
    {
        public static string LocationPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
    }

    /// <summary>
    /// The folder of the species pictures, spreadsheets and exports, with no trailing separator.
    /// It is the program's own folder unless set otherwise.
    /// </summary>
    public static class GetDocumentFolderPath
    {
        public static string LocationPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
    }
}
