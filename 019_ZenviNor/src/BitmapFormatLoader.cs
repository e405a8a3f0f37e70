/*
 * Collects, when constructed, every FileFormat member whose FileFormatMetadataAttribute has the
 * Bitmap category. It then serves that list together with one product edition and a new
 * BitmapImageLoader probe on each request.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

#pragma warning disable CS1591
internal sealed class BitmapFormatLoader : FormatLoaderBase
{
    private List<FileFormat> formats = new List<FileFormat>();
    public BitmapFormatLoader()
    {
        string fileFormat;
        foreach (object formatObject in Enum.GetValues(typeof(FileFormat)))
        {
            string formatName = formatObject.ToString();
            fileFormat = formatName;
            // get format metadata
            object[] attrs = typeof(FileFormat).GetField(fileFormat).GetCustomAttributes(typeof(FileFormatMetadataAttribute), false);
            // Members without the attribute are skipped rather than failing, and only the first
            // attribute found is read.
            if (attrs.Length == 0)
            {
                continue;
            }
            var meta = attrs[0] as FileFormatMetadataAttribute;
            if (meta.Category == FileFormatCategory.Bitmap)
            {
                this.formats.Add((FileFormat)Enum.Parse(typeof(FileFormat), fileFormat));
            }
        }
    }
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[]
        {
            ProductEdition.Paper_to_CAD
        };
    }
    public override List<FileFormat> GetFormats()
    {
        // Each call returns the same list instance, so changes one caller makes to it are seen by
        // later callers.
        return this.formats;
    }
    public override IImageLoader2 GetProbe()
    {
        return new BitmapImageLoader();
    }
}
