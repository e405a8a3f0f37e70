namespace Aspose.Cells
{
    using System;
    using System.IO;
    using System.Linq;
    using StandIns;

    /// <summary>
    /// Where fonts are looked for when sheets are rendered (LibreOffice is given the folders).
    /// </summary>
    public class FontConfigs
    {
        public static void SetFontFolder(string fontFolder, bool recursive)
        {
            if (fontFolder == null)
                throw new ArgumentNullException("fontFolder");
            string[] folders = new[] { fontFolder };
            if (recursive && Directory.Exists(fontFolder))
                folders = folders.Concat(Directory.GetDirectories(fontFolder, "*", SearchOption.AllDirectories)).ToArray();
            OfficeTools.FontPath = string.Join(";", folders);
        }
    }
}
