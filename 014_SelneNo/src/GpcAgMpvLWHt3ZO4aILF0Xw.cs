/*
 * Holds four unrelated helpers: two settings bags, a fill-style serializer, a tile-to-rectangle
 * pixel copier and a lookup table built by concatenation. SampleSettings and CompositeSettings
 * seed a ParameterBag with default values, and CompositeSettings keeps two child option objects
 * whose changes raise its own OnSourceChanged. CmxFillStyleSerializer writes a fill style as a
 * presence flag and a fixed field sequence, and reads it back in the same order. TiledPixelLoader
 * walks the tiles that overlap a requested rectangle, asks an extractor for each tile's pixels and
 * passes them to a partial ARGB loader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

[Tag]
internal sealed partial class SampleSettings : ParameterBag
{
    private int level;

    public SampleSettings()
    {
        // The constructor fixes the defaults: level 1 and three two-element lists, (1, 0), (0, 1)
        // and (0, 0).
        SetLevel(1);
        SetFirstValues(new List<double> { 1d, 0d });
        SetSecondValues(new List<double> { 0d, 1d });
        SetThirdValues(new List<double> { 0d, 0d });
    }

    public int GetLevel()
    {
        return level;
    }

    private void SetLevel(int value)
    {
        level = value;
    }
}

[Tag]
internal sealed class CompositeSettings : ParameterBag
{
    private SessionState firstOptions;
    private DefaultPresets secondOptions;

    public CompositeSettings(Dictionary<string, object> values) : base(values)
    {
        // Both sub-dictionaries must be present under their keys and must be Dictionary<string,
        // object>; otherwise the indexer throws KeyNotFoundException or the cast throws
        // InvalidCastException.
        SetFirstOptions(new SessionState((Dictionary<string, object>)values[StringDecoder.DecodeString(312896769)]));
        SetSecondOptions(new DefaultPresets((Dictionary<string, object>)values[StringDecoder.DecodeString(312896810)]));
        // Must run after both child objects are assigned, because SubscribeToChanges reaches them
        // through the getters.
        SubscribeToChanges();
    }

    public CompositeSettings()
    {
        SetFirstOptions(new SessionState(true));
        SetSecondOptions(new DefaultPresets());
        // Stores the children's value maps in this bag under the same keys that the dictionary
        // constructor reads, so a bag built here can later be rebuilt from its values.
        SetValue(StringDecoder.DecodeString(312896769), GetFirstOptions().GetValues());
        SetValue(StringDecoder.DecodeString(312896810), GetSecondOptions().GetValues());
        SubscribeToChanges();
    }

    public SessionState GetFirstOptions()
    {
        return firstOptions;
    }

    private void SetFirstOptions(SessionState value)
    {
        firstOptions = value;
    }

    public DefaultPresets GetSecondOptions()
    {
        return secondOptions;
    }

    private void SetSecondOptions(DefaultPresets value)
    {
        secondOptions = value;
    }

    /// <summary>
    /// Routes change events from both children to the single OnSourceChanged handler.
    /// </summary>
    private void SubscribeToChanges()
    {
        GetFirstOptions().AddHandler(new EventHandler(OnSourceChanged));
        GetSecondOptions().AddHandler(new EventHandler(OnSourceChanged));
    }
}

internal sealed class CmxFillStyleSerializer : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer)
    {
        // A null value is written as one false flag and nothing else, and ReadObject returns null
        // when it sees that flag.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        CmxFillStyle fillStyle = (CmxFillStyle)value;
        writer.Write((int)fillStyle.FillType);
        // Each nested member is written by the serializer that ConverterRegistry returns for its
        // type, in a fixed order: type, Color1, Color2, Gradient, ImageFill, Transform.
        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(CmxColor));
        colorSerializer.WriteObject(fillStyle.Color1, writer);
        colorSerializer.WriteObject(fillStyle.Color2, writer);
        ConverterRegistry.Resolve(typeof(CmxGradient)).WriteObject(fillStyle.Gradient, writer);
        ConverterRegistry.Resolve(typeof(CmxImageFill)).WriteObject(fillStyle.ImageFill, writer);
        ConverterRegistry.Resolve(typeof(Matrix)).WriteObject(fillStyle.Transform, writer);
    }

    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        // The fields are read in exactly the order WriteObject wrote them; a change to either
        // method's order must be made in both.
        FillTypes fillType = (FillTypes)reader.ReadInt32();
        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(CmxColor));
        CmxColor color1 = (CmxColor)colorSerializer.ReadObject(reader);
        CmxColor color2 = (CmxColor)colorSerializer.ReadObject(reader);
        CmxGradient gradient = (CmxGradient)ConverterRegistry.Resolve(typeof(CmxGradient)).ReadObject(reader);
        CmxImageFill imageFill = (CmxImageFill)ConverterRegistry.Resolve(typeof(CmxImageFill)).ReadObject(reader);
        Matrix transform = (Matrix)ConverterRegistry.Resolve(typeof(Matrix)).ReadObject(reader);

        CmxFillStyle fillStyle = new CmxFillStyle();
        fillStyle.FillType = fillType;
        fillStyle.Color1 = color1;
        fillStyle.Color2 = color2;
        fillStyle.Gradient = gradient;
        fillStyle.ImageFill = imageFill;
        fillStyle.Transform = transform;
        return fillStyle;
    }
}

internal sealed class TiledPixelLoader
{
    private readonly int imageWidth;
    private readonly int tileWidth;
    private readonly int tileHeight;
    private readonly IPartialArgb32PixelLoader loader;

    public TiledPixelLoader(int imageWidth, int tileWidth, int tileHeight, IPartialArgb32PixelLoader loader)
    {
        this.imageWidth = imageWidth;
        this.tileWidth = tileWidth;
        this.tileHeight = tileHeight;
        this.loader = loader;
    }

    public void ProcessTiles(Rectangle rectangle, IPixelExtractor extractor)
    {
        // Ceiling division gives the tile count per row, e.g. imageWidth 100 and tileWidth 64 give
        // 2, so a partial last tile still counts.
        int tilesAcross = (imageWidth + tileWidth - 1) / tileWidth;
        int firstRow = rectangle.Y / tileHeight;
        // The last row and column use the rectangle's last pixel (Y + Height - 1), so with
        // tileHeight 64, Y 100 and Height 50, rows run from 1 to 2.
        int lastRow = (rectangle.Y + rectangle.Height - 1) / tileHeight;
        int firstColumn = rectangle.X / tileWidth;
        int lastColumn = (rectangle.X + rectangle.Width - 1) / tileWidth;

        for (int row = firstRow; row <= lastRow; row++)
        {
            int tileTop = row * tileHeight;
            int offsetY = row == firstRow ? rectangle.Y % tileHeight : 0;
            // In the 64-pixel example, row 1 has offsetY 36 and height 28 (pixels 100 to 127), and
            // row 2 has offsetY 0 and height 150 - 128 = 22, which adds up to 50.
            int height = row == lastRow ? rectangle.Bottom - tileTop - offsetY : tileHeight - offsetY;

            // When a row band spans several tile columns, the tiles are first gathered into one
            // strip loader covering the whole rectangle width, and that strip goes to the loader
            // in a single call.
            if (lastColumn > firstColumn)
            {
                Rectangle stripRect = new Rectangle(rectangle.X, tileTop + offsetY, rectangle.Width, height);
                ArgbPixelLoader stripLoader = new ArgbPixelLoader(stripRect, default(Point));
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    int tileLeft = column * tileWidth;
                    int offsetX = column == firstColumn ? rectangle.X % tileWidth : 0;
                    int width = column == lastColumn ? rectangle.Right - tileLeft - offsetX : tileWidth - offsetX;
                    // Tiles are indexed row-major: row times tilesAcross plus column.
                    int tileIndex = row * tilesAcross + column;
                    // The tile rectangle is asked for in tile-local coordinates.
                    Rectangle tileRect = new Rectangle(offsetX, offsetY, width, height);
                    int[] pixels = extractor.ExtractPixels(tileIndex, column, row, tileRect);
                    if (pixels != null)
                    {
                        // It is then shifted to image coordinates before its pixels are handed on.
                        tileRect.Offset(tileLeft, tileTop);
                        stripLoader.Process(tileRect, pixels, tileRect.Location, new Point(tileRect.Right, tileRect.Bottom));
                    }
                }

                // The strip is forwarded only when the strip loader has a buffer.
                if (stripLoader.GetBuffer() != null)
                {
                    loader.Process(stripRect, stripLoader.GetBuffer(), stripRect.Location, new Point(stripRect.Right, stripRect.Bottom));
                }
            }
            else if (lastColumn == firstColumn)
            {
                // With one column, offsetX and width both come from the rectangle's own X and
                // Right, and the pixels go straight to the loader with no strip. When lastColumn
                // is below firstColumn, neither branch runs for that row.
                int column = firstColumn;
                int tileLeft = column * tileWidth;
                int offsetX = rectangle.X % tileWidth;
                int width = rectangle.Right - tileLeft - offsetX;
                int tileIndex = row * tilesAcross + column;
                Rectangle tileRect = new Rectangle(offsetX, offsetY, width, height);
                int[] pixels = extractor.ExtractPixels(tileIndex, column, row, tileRect);
                if (pixels != null)
                {
                    tileRect.Offset(tileLeft, tileTop);
                    loader.Process(tileRect, pixels, tileRect.Location, new Point(tileRect.Right, tileRect.Bottom));
                }
            }
        }
    }
}

internal static class LookupTables5
{
    private static readonly int[] combinedTable;

    /// <summary>
    /// The table is built once, when the class is first used: the first provider's entries come
    /// first, then the second's, at index first.Length.
    /// </summary>
    static LookupTables5()
    {
        int[] first = FirstTableProvider.GetTable();
        int[] second = SecondTableProvider.GetTable();
        int[] combined = new int[first.Length + second.Length];
        first.CopyTo(combined, 0);
        second.CopyTo(combined, first.Length);
        combinedTable = combined;
    }

    /// <summary>
    /// Returns the shared array itself, so any change a caller makes is seen by every other caller.
    /// </summary>
    public static int[] GetCombinedTable()
    {
        return combinedTable;
    }
}
