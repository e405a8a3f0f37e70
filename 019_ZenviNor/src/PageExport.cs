/*
 * Reads page and image data out of the document held by DgnTreeLoader.Document. SavePageData loads
 * a byte block from a ResourceStore into a new BinaryPackage owned by the first layer and stores
 * the same bytes back under a name built from the last layer's file. LoadPageData loads that block
 * into a detached package instead. GetPages lists pages from the first layer's package when there
 * is one, otherwise from the first layer's compressed children, whose data ReadPageProperties and
 * ReadHeader decode from a record starting at byte offset 4100.
 */
using System;
using System.IO;
using System.Collections.Generic;

internal sealed class PageExport
{
    public static void SavePageData(ResourceStore a)
    {
        byte[] data = a.GetBytes(ResourceStrings2.GetString(-923399988));
        // The package is attached to layer 0 before it loads, so GetPages will take its entries
        // from it instead of scanning children.
        DgnTreeLoader.Document.Layers[0].Owner = new BinaryPackage();
        DgnTreeLoader.Document.Layers[0].Owner.Load(data, a);
        // The key is the last layer's file name without extension plus a fixed suffix, and the
        // value is the same array just read.
        a.Add(Path.GetFileNameWithoutExtension(DgnTreeLoader.Document.Layers[DgnTreeLoader.Document.LayerCount - 1].FileName) + ResourceStrings2.GetString(-923400025), data);
    }

    public static BinaryPackage LoadPageData(ResourceStore a)
    {
        byte[] data = a.GetBytes(ResourceStrings2.GetString(-923399988));
        // The package is returned without being attached to any layer, so the document is not
        // changed.
        BinaryPackage package = new BinaryPackage();
        package.Load(data, a);
        return package;
    }

    public static System.Collections.Generic.List<DocumentProperties5> GetPages()
    {
        List<DocumentProperties5> pages = new System.Collections.Generic.List<DocumentProperties5>();
        if (DgnTreeLoader.Document.Layers[0].Owner != null)
        {
            foreach (StyleRecord style in DgnTreeLoader.Document.Layers[0].Owner.Entries)
            {
                DocumentProperties5 properties = new DocumentProperties5();
                properties.SetRevisionNumber((uint)style.Revision);
                properties.SetTitle(style.Title);
                properties.SetAuthor(style.Author);
                // The comment holds the style's Weight formatted as a timestamp, and each revision
                // number is also added to the shared int table.
                properties.SetComment(Utilities.FormatTimestamp(style.Weight));
                DocumentProperties5 page = properties;
                TableRegistry.GetInstance().GetIntTable().Add(page.GetRevisionNumber());
                pages.Add(page);
            }
        }
        else
        {
            // Only compressed children are read, and a null result is skipped.
            for (int i = 0; i < DgnTreeLoader.Document.Layers[0].ChildCount; i++)
            {
                if (DgnTreeLoader.Document.Layers[0].Children[i].IsCompressed)
                {
                    DocumentProperties5 page = ReadPageProperties(DgnTreeLoader.Document.Layers[0].Children[i]);
                    if (page != null) pages.Add(page);
                }
            }
        }
        return pages;
    }

    private static DocumentProperties5 ReadPageProperties(TreeLayout a)
    {
        LayerState layer = DgnTreeLoader.Document.Layers[DgnTreeLoader.Document.LayerCount - 1];
        // The source string joins the last layer's file name without extension, the page title and
        // a suffix.
        string source = Path.GetFileNameWithoutExtension(layer.FileName) + ResourceStrings2.GetString(-923315047) + a.Title + ResourceStrings2.GetString(-923400011);
        DocumentProperties5 properties = new DocumentProperties5();
        properties.SetTitle(a.Title);
        properties.SetSource(source);
        DocumentProperties5 page = properties;
        using (MemoryStream stream = new MemoryStream(a.Root.Data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            stream.Seek(4100, SeekOrigin.Begin);
            RecordBody empty = default(RecordBody);
            RecordBody body = empty.ReadFrom(reader);
            // ReadFrom leaves the reader at a position that depends on the record, so the reader
            // returns to the record start and skips 2 bytes per header word; a WordCount of 10
            // puts it at 4120.
            reader.BaseStream.Seek(4100, SeekOrigin.Begin);
            reader.ReadBytes(2 * (int)body.GetHeader().WordCount);
            // Only a record of type 66 is followed by colour table records; for any other type no
            // keywords are added.
            if (body.GetHeader().RecordType == 66)
            {
                ColorTable2[] records = RecordReader7.ReadRecords(reader, body.GetHeader(), false);
                for (int i = 0; i < records.Length; i++)
                {
                    // Each keyword joins the file name, the title, the record's position i and its
                    // header id formatted by a fixed format string, and is also registered through
                    // Utilities.AddRegistryEntry.
                    string keyword = Path.GetFileNameWithoutExtension(layer.FileName) + ResourceStrings2.GetString(-923315047) + a.Title + ResourceStrings2.GetString(-923315047) + i + ResourceStrings2.GetString(-923333581) + records[i].header.Id.ToString(ResourceStrings2.GetString(-923316904));
                    page.GetKeywords().Add(keyword);
                    Utilities.AddRegistryEntry(-1, ResourceStrings2.GetString(-923336345), ResourceStrings2.GetString(-923336345), keyword);
                }
            }
            return page;
        }
    }

    public static System.Collections.Generic.List<ImageRecord> ReadAllHeaders()
    {
        List<ImageRecord> headers = new System.Collections.Generic.List<ImageRecord>();
        for (int i = 0; i < DgnTreeLoader.Document.Layers[0].ChildCount; i++)
        {
            // Unlike GetPages, this ignores any package on layer 0 and always scans the children.
            if (DgnTreeLoader.Document.Layers[0].Children[i].IsCompressed)
            {
                ImageRecord header = ReadHeader(DgnTreeLoader.Document.Layers[0].Children[i]);
                headers.Add(header);
            }
        }
        return headers;
    }

    public static ImageRecord ReadHeader(TreeLayout a)
    {
        ImageRecord record = default(ImageRecord);
        using (MemoryStream stream = new MemoryStream(a.Root.Data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            stream.Seek(4100, SeekOrigin.Begin);
            RecordBody empty = default(RecordBody);
            RecordBody body = empty.ReadFrom(reader);
            // Height comes from the layout's Version, not from the record body.
            record.Height = a.Version;
            record.Name = RecordReader7.FindValue(body.children, (NameKey2)1);
            record.Title = RecordReader7.FindValue(body.children, (NameKey2)2);
            record.Description = RecordReader7.FindValue(body.children, (NameKey2)47);
            {
                // Start pairs pivot with scaleX, scaleY and label key 19; End below pairs anchor
                // with skewX, skewY and key 20; Origin pairs origin with top, right and an empty
                // label.
                TextStyleInfo style = new TextStyleInfo()
                {
                    Brush = (BrushKind)(int)body.pivot.GetUnit(),
                    Size = body.scaleX,
                    Spacing = body.scaleY,
                    Label = RecordReader7.FindValue(body.children, (NameKey2)19),
                    Kind = (EntryKind)(int)body.pivot.GetKind()
                };
                record.Start = style;
                record.Label = record.Start.Label;
            }
            {
                TextStyleInfo style = new TextStyleInfo()
                {
                    Brush = (BrushKind)(int)body.anchor.GetUnit(),
                    Size = body.skewX,
                    Spacing = body.skewY,
                    Label = RecordReader7.FindValue(body.children, (NameKey2)20),
                    Kind = (EntryKind)(int)body.anchor.GetKind()
                };
                record.End = style;
                record.Tag = record.End.Label;
            }
            {
                TextStyleInfo style = new TextStyleInfo()
                {
                    Brush = (BrushKind)(int)body.origin.GetUnit(),
                    Size = body.top,
                    Spacing = body.right,
                    Label = string.Empty,
                    Kind = (EntryKind)(int)body.origin.GetKind()
                };
                record.Origin = style;
            }
            // Y, X and Z combine the ratios top/right, skewX/skewY and scaleX/scaleY; with
            // rotation 2, top 6, right 3, skewX 4, skewY 2 and scaleX = scaleY = 2 they give Y =
            // 2*2/2 = 2, X = 2*2/1 = 4 and Z = 2/1 = 2.
            record.Y = body.rotation * (body.top / body.right) / (body.skewX / body.skewY);
            record.Angle = body.rotation;
            record.X = body.rotation * (body.top / body.right) / (body.scaleX / body.scaleY);
            record.Z = body.skewX / body.skewY / (body.scaleX / body.scaleY);
            record.Offset = body.displacement;
            record.Min = body.matrix;
            record.Flags = body.checksum;
            record.Scale = body.hue;
            record.Bounds = body.shadow;
            record.Weight = body.saturation;
            record.Tolerance = body.tolerance;
            record.Index = body.minorVersion;
            // Format is the minor version read as a StyleKind, and only Format 1 reads a comment
            // under key 73.
            record.Format = (StyleKind)record.Index;
            // Priority is always 0, so Unit is always the MeasureUnit2 with value 0.
            record.Priority = 0;
            record.Unit = (MeasureUnit2)record.Priority;
            if (record.Format == (StyleKind)1) record.Comment = RecordReader7.FindValue(body.children, (NameKey2)73);
            record.Extent = body.clipMatrix;
            record.Transform.Values = new double[3, 3];
            record.Transform = body.gradient;
            record.Spacing = body.dashOffset;
            // Only the low 16 bits of firstOffset are kept, so 0x12345 becomes 0x2345.
            record.ColorIndex = (int)body.firstOffset & ushort.MaxValue;
            record.Color = (ColorValue4)record.ColorIndex;
            record.Mode = body.pathData;
            record.Top = body.opacity;
            record.BlurRadius = body.blurRadius;
            record.Max = body.maskMatrix;
            record.MiterLimit = body.miterLimit;
            record.Bottom = body.bottom;
            record.Spread = body.spread;
            record.Size = body.fileId;
            record.LineWidth = body.lineWidth;
            record.DashLength = body.dashLength;
            record.Effect = body.effect;
            record.ColorTable = body.colorTable;
            record.Palette = body.palette;
            record.Extents = body.bounds;
            record.Segments = body.children;
            return record;
        }
    }
}
