/*
 * Reads, writes, trims and transforms data for several image and document formats, each type
 * working on its own with no state shared between types. The pen codec and the page serializer
 * pair a reader with a writer that must visit the same fields in the same order. The text helpers
 * drop blank trailing runs and find the pixel extent of drawn text by rendering it and scanning
 * the pixels. The resampler builds fixed-point coordinate maps between a source size and a target
 * size, rebuilds them lazily after either size changes, and averages blocks of source elements
 * into a target buffer. The fax decoder walks one coded line against a reference list of run
 * lengths, and the CSS types turn value lists into plain holder objects.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal static class PenOptionalDataCodec
{
    /// <summary>
    /// Each optional field is read only when its bit in dataFlags is set, testing bits 1 through
    /// 4096 in a fixed order that WritePenOptionalData repeats exactly, so the stream stays
    /// aligned. Fields whose bit is clear keep their defaults in the new object. For example, flags
    /// 18 (bits 2 and 16) read one Int32 start cap and then one float miter limit, and nothing
    /// else.
    /// </summary>
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenOptionalData ReadPenOptionalData(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPenDataFlags dataFlags, System.IO.BinaryReader reader)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenOptionalData data = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenOptionalData();
        if ((((int)(dataFlags)) & 1) > 0)
        {
            // matrix of transform
            data.TransformMatrix = MatrixSerializer2.ReadMatrix(reader);
        }

        if ((((int)(dataFlags)) & 2) > 0)
        {
            // The Int32 is cast to the enum without a range check, so a stored value with no named
            // member passes through unchanged.
            data.StartCap = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusLineCapType)reader.ReadInt32();
        }

        if ((((int)(dataFlags)) & 4) > 0)
        {
            data.EndCap = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusLineCapType)reader.ReadInt32();
        }

        if ((((int)(dataFlags)) & 8) > 0)
        {
            data.Join = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusLineJoinType)reader.ReadInt32();
        }

        if ((((int)(dataFlags)) & 16) > 0)
        {
            // miter-join limit
            data.MiterLimit = reader.ReadSingle();
            // The miter limit is capped at 1000 as it is read: a stored 5000.0 becomes 1000.0,
            // while smaller values, negatives included, are kept as they are.
            data.MiterLimit = Math.Min(data.MiterLimit, 1000.0f);
        }

        if ((((int)(dataFlags)) & 32) > 0)
        {
            data.LineStyle = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusLineStyle)reader.ReadInt32();
        }

        if ((((int)(dataFlags)) & 64) > 0)
        {
            data.DashedLineCapType = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusDashedLineCapType)reader.ReadInt32();
        }

        if ((((int)(dataFlags)) & 128) > 0)
        {
            data.DashOffset = reader.ReadSingle();
        }

        if ((((int)(dataFlags)) & 256) > 0)
        {
            // The dashed-line reader decides how many bytes it consumes, and every field after
            // this one is read from wherever it stops.
            data.DashedLineData = EmfPlusDashedLineIo.ReadDashedLineData(reader);
        }

        if ((((int)(dataFlags)) & 512) > 0)
        {
            data.PenAlignment = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPenAlignment)reader.ReadInt32();
        }

        if ((((int)(dataFlags)) & 1024) > 0)
        {
            data.CompoundLineData = CompoundLineDataSerializer.ReadCompoundLineData(reader);
        }

        if ((((int)(dataFlags)) & 2048) > 0)
        {
            data.CustomStartCapData = CustomStartCapSerializer.ReadCustomStartCap(reader);
        }

        if ((((int)(dataFlags)) & 4096) > 0)
        {
            data.CustomEndCapData = EmfPlusCustomEndCapSerializer.ReadCustomEndCap(reader);
        }

        return data;
    }

    /// <summary>
    /// The writer mirrors the reader bit for bit. A field is written when its flag is set, not when
    /// the field holds a value, so the flags passed here must be the flags stored with the pen. A
    /// field set on data whose bit is clear is silently left out.
    /// </summary>
    public static void WritePenOptionalData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenOptionalData data, SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPenDataFlags dataFlags, System.IO.BinaryWriter writer)
    {
        if ((((int)(dataFlags)) & 1) > 0)
        {
            // matrix of transform
            MatrixSerializer2.WriteMatrix(data.TransformMatrix, writer);
        }

        if ((((int)(dataFlags)) & 2) > 0)
        {
            // Enum fields go out as 32-bit ints to match the ReadInt32 calls in the reader.
            writer.Write((int)(data.StartCap));
        }

        if ((((int)(dataFlags)) & 4) > 0)
        {
            writer.Write((int)(data.EndCap));
        }

        if ((((int)(dataFlags)) & 8) > 0)
        {
            writer.Write((int)(data.Join));
        }

        if ((((int)(dataFlags)) & 16) > 0)
        {
            // miter-join limit
            writer.Write((float)(data.MiterLimit));
        }

        if ((((int)(dataFlags)) & 32) > 0)
        {
            writer.Write((int)(data.LineStyle));
        }

        if ((((int)(dataFlags)) & 64) > 0)
        {
            writer.Write((int)(data.DashedLineCapType));
        }

        if ((((int)(dataFlags)) & 128) > 0)
        {
            writer.Write((float)(data.DashOffset));
        }

        if ((((int)(dataFlags)) & 256) > 0)
        {
            EmfPlusDashedLineIo.WriteDashedLineData(data.DashedLineData, writer);
        }

        if ((((int)(dataFlags)) & 512) > 0)
        {
            writer.Write((int)(data.PenAlignment));
        }

        if ((((int)(dataFlags)) & 1024) > 0)
        {
            CompoundLineDataSerializer.WriteCompoundLineData(data.CompoundLineData, writer);
        }

        if ((((int)(dataFlags)) & 2048) > 0)
        {
            CustomStartCapSerializer.WriteCustomStartCap(data.CustomStartCapData, writer);
        }

        if ((((int)(dataFlags)) & 4096) > 0)
        {
            EmfPlusCustomEndCapSerializer.WriteCustomEndCap(data.CustomEndCapData, writer);
        }
    }
}

/// <summary>
/// Helpers that trim blank trailing text runs and measure the pixel extent of text by drawing it
/// and scanning the result.
/// </summary>
[Label]
internal sealed class ItemTrimmer
{
    public ItemTrimmer()
    {
    }

    /// <summary>
    /// A new list is returned and pathList is left unchanged. The scan walks backwards from the end
    /// and removes blank items from the copy until it meets a non-blank one. The loop stops before
    /// index 0, so the first item always stays: three blank items come back as a one-item list. An
    /// empty list gives an empty copy.
    /// </summary>
    public static System.Collections.Generic.List<TextRunMetrics> TrimTrailingItems(System.Collections.Generic.List<TextRunMetrics> pathList)
    {
        // copy of the data
        System.Collections.Generic.List<TextRunMetrics> returnData = new System.Collections.Generic.List<TextRunMetrics>(pathList);

        // lets check for blank items as last data in the list
        for (int i = pathList.Count - 1; i > 0; i--)
        {
            // the last item must match below the rule
            if (!IsBlankItem(pathList[i]))
            {
                // Blank items before the first non-blank one from the end are kept, so only the
                // trailing run of blanks is removed.
                break;
            }
            else
            {
                // remove these lines:
                returnData.RemoveAt(i);
            }
        }

        // done
        return returnData;
    }

    /// <summary>
    /// The run's text is compared by exact string equality with four table strings and a single
    /// U+0003 character. Any other text, including a different letter case or added spaces, gives
    /// false.
    /// </summary>
    public static bool IsBlankItem(TextRunMetrics pathData)
    {
        string type = pathData.GetText();
        // check for most used types here
        if (
            (type == StringTable.GetString(1522931482))
            || (type == StringTable.GetString(1522931345))
            || (type == StringTable.GetString(1522931331))
            || (type == StringTable.GetString(1522931367))
            || (type == '\u0003'.ToString()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The pixel loader is given the background as an ARGB int and then run over the whole image
    /// bounds. Its reported extents are read only after that scan. When the loader reports no
    /// bounds, the result falls back to the full image: left and top 0, right and bottom at
    /// image.Bounds. For example, extents of top 2, left 3, bottom 10 and right 15 give the
    /// rectangle (3, 2, 12, 8).
    /// </summary>
    public static SelneNo.Rectangle GetContentBounds(SelneNo.RasterImage image, SelneNo.Color backgroundColor)
    {
        ScanlineReader2 pixelLoader = new ScanlineReader2(image, backgroundColor.ToArgb());
        RectangleTiler.ProcessRegion(image.Bounds, pixelLoader, null);

        // Determine the bounds of the image where all text is located
        int top = pixelLoader.HasBounds() ? pixelLoader.GetLastRow() : 0;
        int left = pixelLoader.HasBounds() ? pixelLoader.GetLastColumn() : 0;
        int bottom = pixelLoader.HasBounds() ? pixelLoader.GetPlaneStart() : image.Bounds.Bottom;
        int right = pixelLoader.HasBounds() ? pixelLoader.GetPlaneEnd() : image.Bounds.Right;

        // Width and height come from subtracting the near edges from the far edges, so the right
        // and bottom values act as exclusive limits here.
        return new Rectangle(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// The text is measured, an image at least 1 by 1 pixel is allocated, the text is drawn in red
    /// at the origin over a transparent fill, and the drawn extent is found with GetContentBounds.
    /// The result is in pixels relative to the image's top-left corner and may be smaller than the
    /// measured size.
    /// </summary>
    public static SelneNo.Rectangle MeasureTextBounds(string text, SelneNo.Font font)
    {
        // measure size of text
        SelneNo.SizeF fTmpSize = SelneNo.Graphics.dnzz(font, text);
        // Convert.ToInt32 rounds to the nearest integer with ties to even, so 10.5 becomes 10, and
        // 0.4 becomes 0 and is then raised to 1. The Math.Max guard keeps the image size positive
        // for empty or zero-height text.
        int nWidth = Math.Max(1, Convert.ToInt32(fTmpSize.Width));
        int nHeight = Math.Max(1, Convert.ToInt32(fTmpSize.Height));

        // Create the intermediate image where the text will be drawn
        using (var image = new CachedRasterImage(null, nWidth, nHeight))
        {
            // Draw text into the image
            var gr = new Graphics(image);
            // The fill must match the background color passed to GetContentBounds. Only pixels
            // that differ from it count as content, and the red brush is simply a color that
            // differs.
            gr.Clear(Color.Transparent);
            gr.doaa(text, font, new SelneNo.Brushes.SolidBrush(SelneNo.Color.Red), 0, 0);

            return GetContentBounds(image, Color.Transparent);
        }
    }
}

/// <summary>
/// Writes a CMX page behind a one-byte presence flag and reads it back as a CmxPageModel.
/// </summary>
internal sealed class CmxPageSerializer : ISerializer
{
    public CmxPageSerializer()
    {
    }

    /// <summary>
    /// A null value writes only false and nothing else. Otherwise the record is the layer list, the
    /// bounding box through the registered RectangleF serializer, the flags, the page number, the
    /// width and the height. Deserialize reads the same sequence, so any change on one side must be
    /// made on the other.
    /// </summary>
    public void Serialize(object sourceValue, System.IO.BinaryWriter writer)
    {
        writer.Write(sourceValue != null);

        if (sourceValue == null)
        {
            return;
        }

        // A value that is not a CmxPage throws InvalidCastException here, after the presence byte
        // has already been written to the stream.
        SelneNo.FileFormats.Cmx.ObjectModel.CmxPage page = (SelneNo.FileFormats.Cmx.ObjectModel.CmxPage)sourceValue;

        // layers of page 
        SerializedList<SelneNo.FileFormats.Cmx.ObjectModel.CmxLayer>.Create(page.Layers, writer, null);

        // Bounding box of page 
        SerializerRegistry2.ResolveSerializer(typeof(SelneNo.RectangleF)).Serialize(page.BoundBox, writer);

        // Page flags  
        writer.Write(page.Flags);

        // Page number in document 
        writer.Write(page.PageNumber);

        // Page size in document units 
        writer.Write(page.Width);
        writer.Write(page.Height);
    }

    /// <summary>
    /// When the presence byte is false, null is returned and nothing more is read. Otherwise fields
    /// are read in write order: the flags as UInt32, the page number as Int32, and the width and
    /// height as floats. The result is a CmxPageModel built from the layers, with the remaining
    /// fields set through an object initializer.
    /// </summary>
    public object Deserialize(System.IO.BinaryReader reader)
    {
        bool hasData = reader.ReadBoolean();

        if (!hasData)
        {
            return null;
        }

        // The layers are read first because Serialize writes them before the bounding box.
        System.Collections.Generic.IList<SelneNo.FileFormats.Cmx.ObjectModel.CmxLayer> layers = SerializedList<SelneNo.FileFormats.Cmx.ObjectModel.CmxLayer>.Open(reader);

        // Bounding box of page 
        SelneNo.RectangleF boundBox = (SelneNo.RectangleF)SerializerRegistry2.ResolveSerializer(typeof(SelneNo.RectangleF)).Deserialize(reader);

        // Page flags  
        uint flags = reader.ReadUInt32();

        // Page number in document 
        int pageNumber = reader.ReadInt32();

        // Page size in document units 
        float width = reader.ReadSingle();
        float height = reader.ReadSingle();

        return new CmxPageModel(layers)
        {
            Flags = flags,
            PageNumber = pageNumber,
            Width = width,
            Height = height,
            BoundBox = boundBox
        };
    }
}

/// <summary>
/// Maps target coordinates back to source coordinates in fixed-point units of 1/16 and averages
/// blocks of source elements into a target buffer. The size setters clear both maps, and
/// ResampleRegion rebuilds any missing map before use.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ImageResampler4
{
    [Serialized]
    private static int fractionBits;
    [Serialized]
    private static int fractionScale;
    [Serialized]
    private static int fractionHalf;
    [Serialized]
    private static int fractionMask;
    [Serialized]
    private static short[][] stepTables;
    [Serialized]
    private GammaResampler sourceBuffer;
    [Serialized]
    private GammaResampler targetBuffer;
    [Serialized]
    private int[] horizontalMap;
    [Serialized]
    private int[] verticalMap;
    [Serialized]
    private int targetHeight;
    [Serialized]
    private int targetWidth;
    [Serialized]
    private int verticalMapLength;
    [Serialized]
    private int horizontalMapLength;
    [Serialized]
    private int sourceHeight;
    [Serialized]
    private int sourceWidth;
    [Serialized]
    private int horizontalShift;
    [Serialized]
    private int verticalShift;

    /// <summary>
    /// With 4 fraction bits, the scale is 16, the half is 8 and the mask is 15. Sixteen tables of
    /// 512 shorts are built. Table s at index 256 + i holds (i * s + 8) &gt;&gt; 4 for i from -255
    /// to 255, because + binds tighter than &gt;&gt;. For example, s = 4 with i = 10 gives 3, and
    /// with i = -10 gives -2, since the arithmetic shift rounds down. Index 0 of every table is
    /// left at 0.
    /// </summary>
    static ImageResampler4()
    {
        fractionBits = 4;
        fractionScale = 1 << fractionBits;
        fractionHalf = fractionScale >> 1;
        fractionMask = fractionScale - 1;
        stepTables = new short[fractionScale][];

        for (int sampleStep = 0; sampleStep < fractionScale; sampleStep++)
        {
            stepTables[sampleStep] = new short[512];
            var stepTable = stepTables[sampleStep];
            for (int i = -255; i <= 255; i++)
                stepTable[256 + i] = (short)(i * sampleStep + fractionHalf >> fractionBits);
        }
    }

    [Serialized]
    private int cachedColumn = -1;
    [Serialized]
    private int cachedRow = -1;

    [DefaultConstructor]
    public ImageResampler4()
    {
    }

    /// <summary>
    /// Sizes are only stored here; the maps are built on the first ResampleRegion call.
    /// </summary>
    public ImageResampler4(int srcWidth, int srcHeight, int newWidth, int newHeight)
    {
        SetSourceSize(srcWidth, srcHeight);
        SetTargetSize(newWidth, newHeight);
    }

    /// <summary>
    /// Программная устанавливает размеры выходного изображения
    /// </summary>
    /// <param name="width">Ширина выходного изображения</param>
    /// <param name="height">Высота выходного изображения</param>
    public void SetTargetSize(int width, int height)
    {
        targetWidth = width;
        targetHeight = height;
        verticalMap = null;
        horizontalMap = null;
    }

    /// <summary>
    /// Passing (0, 0) uses targetWidth as the new length and sourceWidth as the old length; any
    /// other pair must be all positive or an exception is thrown. The new length is doubled while
    /// twice it is still below the old length. Each doubling adds one to horizontalShift and halves
    /// the map length, rounding up, starting from sourceWidth. For source 100 and target 20, the
    /// loop runs twice: the shift becomes 2, the map length 25, and BuildMap is called with old 100
    /// and scaled new 80.
    /// </summary>
    public void ComputeHorizontalWeights(int width, int height)
    {
        ValidateSizes();

        int srcWidth = width;
        int srcHeight = height;

        if (srcWidth == 0 && srcHeight == 0)
        {
            srcWidth = targetWidth;
            srcHeight = sourceWidth;
        }
        else if (srcWidth <= 0 || srcHeight <= 0)
            throw new System.Exception(StringTable.GetString(1522925510));

        horizontalShift = 0;
        horizontalMapLength = sourceWidth;
        for (; 2 * srcWidth < srcHeight; srcWidth = srcWidth << 1)
        {
            horizontalShift++;
            horizontalMapLength = horizontalMapLength + 1 >> 1;
        }
        // The array is allocated only when missing, and it is always sized to targetWidth, even
        // when explicit arguments are passed.
        if (horizontalMap == null)
            horizontalMap = new int[targetWidth];
        BuildMap(horizontalMap, horizontalMapLength, targetWidth, srcHeight, srcWidth);
    }

    /// <summary>
    /// Выполняет регулировку барьерного контроля внутри исходного изображения
    /// </summary>
    /// <param name="sourceInnerBorders">Границы барьеров, без регулировок</param>
    /// <returns>С коррелировками</returns>
    public Bounds2 Resample(Bounds2 sourceInnerBorders)
	{
        Bounds2 returnBarriers = new Bounds2();

		return ResampleRegion(sourceInnerBorders, returnBarriers);
	}

    /// <summary>
    /// Программная устанавливает размер исходного изображения
    /// </summary>
    /// <param name="width">Ширина исходного изображения</param>
    /// <param name="height">Высота исходного изображения</param>
    public void SetSourceSize(int width, int height)
    {
        sourceWidth = width;
        sourceHeight = height;
        verticalMap = null;
        horizontalMap = null;
    }

    /// <summary>
    /// Works the same way as ComputeHorizontalWeights, using heights. For source 50 and target 50,
    /// 100 &lt; 50 is false, so the shift stays 0, the map length is 50, and BuildMap gets equal
    /// old and new lengths.
    /// </summary>
    public void ComputeVerticalWeights(int width, int height)
    {
        ValidateSizes();

        int dstWidth = width;
        int dstHeight = height;

        if (dstWidth == 0 && dstHeight == 0)
        {
            dstWidth = targetHeight;
            dstHeight = sourceHeight;
        }
        else if (dstWidth <= 0 || dstHeight <= 0)
            throw new System.Exception(StringTable.GetString(1522925510));

        verticalShift = 0;
        verticalMapLength = sourceHeight;
        for (; 2 * dstWidth < dstHeight; dstWidth = dstWidth << 1)
        {
            verticalShift++;
            verticalMapLength = verticalMapLength + 1 >> 1;
        }
        if (verticalMap == null)
            verticalMap = new int[targetHeight];
        BuildMap(verticalMap, verticalMapLength, targetHeight, dstHeight, dstWidth);
    }

    /// <summary>
    /// Выполняет регулировку барьерного контроля внутри исходного изображения
    /// </summary>
    /// <param name="sourceInnerBorders">Границы барьеров, без регулировок</param>
    /// <param name="returnBarriers">Переменная, где будет сохранен результат</param>
    /// <returns>С коррелировками</returns>
    public Bounds2 ResampleRegion(Bounds2 sourceInnerBorders, Bounds2 returnBarriers)
    {
        Bounds2 outerCoords = new Bounds2();

        ValidateRegion(sourceInnerBorders);

        if (verticalMap == null)
            ComputeVerticalWeights(0, 0);
        if (horizontalMap == null)
            ComputeHorizontalWeights(0, 0);

        // bfja/bfjb, bfiw/bfix, bfji/bfjj and bfje/bfjf are used throughout this class as the read
        // and write pairs for one edge each.
        returnBarriers.bfjb(horizontalMap[sourceInnerBorders.bfja()] >> fractionBits);
        returnBarriers.bfjj(verticalMap[sourceInnerBorders.bfji()] >> fractionBits);
        // End values must be at least 1 here, because the entry at end - 1 is read.
        returnBarriers.bfix(((horizontalMap[sourceInnerBorders.bfiw() - 1] + fractionScale) - 1) >> fractionBits);
        returnBarriers.bfjf(((verticalMap[sourceInnerBorders.bfje() - 1] + fractionScale) - 1) >> fractionBits);

        // correlation of rectangle
        returnBarriers.bfjb(returnBarriers.bfja() > 0 ? returnBarriers.bfja() : 0);
        // Together with the check, the end becomes min(end + 1, map length), so one extra
        // prescaled element is covered when there is room for it.
        returnBarriers.bfix((returnBarriers.bfiw() < horizontalMapLength) ? returnBarriers.bfiw() + 1 : horizontalMapLength);
        returnBarriers.bfjj(returnBarriers.bfji() > 0 ? returnBarriers.bfji() : 0);
        returnBarriers.bfjf((returnBarriers.bfje() < verticalMapLength) ? returnBarriers.bfje() + 1 : verticalMapLength);

        ScaleToSourceCoordinates(returnBarriers, outerCoords);

        return outerCoords;
	}

    /// <summary>
    /// Выполняет коррекцию координат с учетом размеров изображений
    /// </summary>
    /// <param name="srcCoords">Координаты на исходном изображении с точностью до целочисленного</param>
    /// <param name="dstCoords">Вычисленные координаты на выходном изображении</param>
    private void ScaleToSourceCoordinates(Bounds2 srcCoords, Bounds2 dstCoords)
    {
        dstCoords.bfjb((srcCoords.bfja()) << horizontalShift);

		if (dstCoords.bfja() < 0)
        {
            dstCoords.bfjb(0);
        }

        dstCoords.bfix((srcCoords.bfiw()) << horizontalShift);

		if (dstCoords.bfiw() > sourceWidth)
        {
            dstCoords.bfix(sourceWidth);
        }

        dstCoords.bfjj((srcCoords.bfji()) << verticalShift);

		if (dstCoords.bfji() < 0)
        {
            dstCoords.bfjj(0);
        }

        dstCoords.bfjf((srcCoords.bfje()) << verticalShift);

		if (dstCoords.bfje() > sourceHeight)
        {
            dstCoords.bfjf(sourceHeight);
        }
    }

    /// <summary>
    /// Выполняет проверку координат, начиная с которых выполняется скалинг
    /// </summary>
    /// <param name="inRect">Координаты, в пределах которых выполняется скалинг</param>
    private void ValidateRegion(Bounds2 inRect)
    {
        if (inRect.bfja() < 0 || inRect.bfji() < 0 || inRect.bfiw() > targetWidth || inRect.bfje() > targetHeight)
        {
            throw new System.Exception(StringTable.GetString(1522925499) + inRect.bfja() + StringTable.GetString(1522929999) + inRect.bfji() + StringTable.GetString(1522929999) + inRect.bfiw() + StringTable.GetString(1522929999) + inRect.bfje() + StringTable.GetString(1522929999) + targetWidth + StringTable.GetString(1522929999) + targetHeight);
        }
    }

    /// <summary>
    /// Выполняет проверку настроек для скалера
    /// </summary>
    private void ValidateSizes()
    {
        if (sourceWidth <= 0 || sourceHeight <= 0 || targetWidth <= 0 || targetHeight <= 0)
        {
            throw new System.Exception(StringTable.GetString(1522925445));
        }
    }

    /// <summary>
    /// Вычисляет координаты элементы из исходного изображения путем отображения на элемент выходного изображения с известными координатами
    /// </summary>
    /// <param name="map">Координаты соответствка элементов изображений</param>
    /// <param name="length">Количество элементов в координатном соответствии</param>
    /// <param name="newLength">Новый размер по соответствующей оси указателя</param>
    /// <param name="oldLength">Исходный размер по соответствующей оси указателя</param>
    /// <param name="srcNewLength">Кратность увеличения размера в выходном изображении</param>
    private void BuildMap(int[] map, int length, int newLength, int oldLength, int srcNewLength)
    {
        int dstPos;
        int accumulator;
        int elementIndex;

        int oldLength1 = oldLength * fractionScale;
        int newLength1 = (((oldLength1 + srcNewLength)) / (2 * srcNewLength)) - fractionHalf;
        dstPos = newLength1;
        accumulator = srcNewLength / 2;

        int maxPos = (length - 1) * fractionScale;

        for (elementIndex = 0; elementIndex < newLength; ++elementIndex)
        {
            map[elementIndex] = ((dstPos) < (maxPos) ? (dstPos) : (maxPos));

            accumulator += oldLength1;
            dstPos += (accumulator) / srcNewLength;
            accumulator %= srcNewLength;
        }

        // When no prescaling shift was needed, the steps must add up to exactly old * 16 after
        // newLength entries; a different total throws.
        if (srcNewLength == newLength && dstPos != newLength1 + oldLength1)
        {
            throw new System.Exception(StringTable.GetString(1522925177));
        }
    }

    /// <summary>
    /// Выполняет коррекцию скалинга путем усреднения по прилегающим точкам
    /// </summary>
    /// <param name="srcData">Исходные данные</param>
    /// <param name="srcInnerBorders">Координаты изображения, ограниченные барьерным контролем</param>
    /// <param name="dstData">Выходные данные</param>
    /// <param name="returnBorders">Координаты, измененные на основе коррекции исходных координат</param>
    public void ResampleInto(Bounds2 srcInnerBorders, GammaResampler srcData, Bounds2 returnBorders, GammaResampler dstData)
	{
        // number of source elements per destination element
        int[] conformityTableByWidth;
        int[] conformityTableByHeight;

        // source pixels
        int outrng, outptr, outpos;

        int stride = srcData.GetBitsPerPixel();
        int srcStride = srcInnerBorders.bfjn();
        int outStride = returnBorders.bfjn();
        int outHeight = returnBorders.bfjm();

        int offsetOutYStep;
        int outSize;

        int offsetOutXStep = srcStride * stride;
        offsetOutYStep = targetWidth * stride;

        int tmpxRelation;
        int tmpyRelation;
        // The arguments are given in output-then-source order, so both tables are sized by the
        // output and hold counts of source elements.
        BuildSkipTables(outStride, outHeight, srcStride, srcInnerBorders.bfjm(), out conformityTableByWidth, out conformityTableByHeight);

        /////////////////////////////////////////////////////////////////////////////
        // Fill output with proceeded data and return it

        dstData.ResizeWithFill(returnBorders.bfjm(), returnBorders.bfjn(), null);
        // One buffer row is reused for every output row, so any entry a row does not overwrite
        // keeps the previous row's value.
        sbyte[] outBytes = new sbyte[offsetOutYStep];
        /////////////////////////////////////////////////////////////////////////////
        // Main loop across image height
        for (outrng = 0; outrng < srcInnerBorders.bfjm(); outrng++)
        {
            outpos = outrng;
            for (outptr = 0; outptr < outHeight; outptr++)
            {
                int tmpyrng = conformityTableByHeight[outptr];
                int srcypos = 0;
                outSize = 0;

                /////////////////////////////////////////////////////////////////////////////
                // Main loop across image width
                for (tmpyRelation = 0; tmpyRelation < outStride; tmpyRelation++)
                {
                    tmpxRelation = conformityTableByWidth[tmpyRelation];
                    // storage for 1 chunk
                    int[] buffer = new int[stride];

                    // calculate new chunk of the source image
                    outpos = outrng;
                    for (int i = 1; i <= tmpyrng; i++)
                    {
                        int inpos = outpos + srcypos;

                        for (int j = 1; j <= tmpxRelation; j++)
                        {
                            for (int k = 0; k < stride; k++)
                            {
                                buffer[k] += (srcData.GetData())[inpos++];
                            }
                        }
                        // Moving one source row forward adds the source row length times the
                        // entries per pixel.
                        outpos += offsetOutXStep;
                    }

                    // find average relation
                    if (tmpyrng > 0 && tmpxRelation > 0)
                    {
                        int numberOfElements = tmpxRelation * tmpyrng;

                        for (int k = 0; k < stride; k++)
                        {
                            outBytes[outSize++] = (sbyte)(buffer[k] / numberOfElements);
                        }
                    }
                    else if (tmpxRelation <= 0 && outSize > 2)
                    {
                        int step = outSize;

                        for (int k = stride, i = 0; k > 0; k--, i++)
                            outBytes[outSize++] = outBytes[step - k];

                    }

                    // increment of data position
                    srcypos += tmpxRelation * stride;
                }

                // themporary arrey at one time copying into main array
                System.Array.Copy(outBytes, 0, dstData.GetData(), outptr * offsetOutYStep, outBytes.Length);
                // The next output row starts at the source position the last block reached, which
                // is tmpyrng source rows further on.
                outrng = outpos;
            }
        }
    }

    /// <summary>
    /// Вычисляет таблицы значений для коррекции скалинга изображений
    /// </summary>
    /// <param name="srcWidth">Ширина исходного изображения</param>
    /// <param name="srcHeight">Высота исходного изображения</param>
    /// <param name="dstWidth">Ширина выходного изображения</param>
    /// <param name="dstHeight">Высота выходного изображения</param>
    /// <param name="columnsForSkip">Таблица пропускаемых позиций в шаблоне на обработку</param>
    /// <param name="rowsForSkip">Таблица пропускаемых строк в шаблоне на обработку</param>
    private void BuildSkipTables(int srcWidth, int srcHeight, int dstWidth, int dstHeight, out int[] columnsForSkip, out int[] rowsForSkip)
    {
        double xScale = 1 / ((double)srcWidth / dstWidth); // conformity
        double yScale = 1 / ((double)srcHeight / dstHeight); // conformity

        columnsForSkip = new int[srcWidth];

        int tmpt1;
        int tmpt2 = 0;

        // tmpt used to get values
        tmpt1 = (int)(xScale);

        for (int i = 0; i < srcWidth; i++)
        {

            columnsForSkip[i] = tmpt1 - tmpt2;
            tmpt2 = tmpt1;
            tmpt1 = (int)((i + 2) * xScale);
        }

        // When upscaling, the first count can be 0. It is forced to 1, and the last 1 found from
        // the end becomes 0, so the total stays the same. For 4 entries over 2 elements, 0, 1, 0,
        // 1 becomes 1, 1, 0, 0.
        if (columnsForSkip[0] == 0)
        {
            columnsForSkip[0] = 1;

            for (int i = srcWidth - 1; i > 0; i--)
            {
                if (columnsForSkip[i] == 1)
                {
                    columnsForSkip[i] = 0;

                    break;
                }
            }
        }

        // steps for vert
        rowsForSkip = new int[srcHeight];

        tmpt2 = 0;

        // tmpt used to get vert values
        tmpt1 = (int)(yScale);

        for (int i = 0; i < srcHeight; i++)
        {

            rowsForSkip[i] = tmpt1 - tmpt2;
            tmpt2 = tmpt1;
            tmpt1 = (int)((i + 2) * yScale);
        }

        // The same correction is applied to the row table.
        if (rowsForSkip[0] == 0)
        {
            rowsForSkip[0] = 1;

            for (int i = srcHeight - 1; i > 0; i--)
            {
                if (rowsForSkip[i] == 1)
                {
                    rowsForSkip[i] = 0;
                    break;
                }
            }
        }
    }
}

/// <summary>
/// Reads fixed-width and truncated-binary values for AVIF parsing through the base reader.
/// </summary>
internal sealed class AvifSymbolReader : AvifSymbolBase
{
	public AvifSymbolReader(ParallelControl control, SelneNo.FileFormats.Avif.AvifImage image, BitStreamReader reader)
		: base(control, image, reader)
	{
	}

	public int ReadUnsigned(int bitCount)
	{
		return TruncatedValueReader.ReadLiteral(bitCount);
	}

        public int ReadSymbolName(string name)
        {
            return base.dfvy(name);
        }
        /// <summary>
        /// Returns a value in the range 0 to count - 1. With bits = floor(log2(count)) + 1 and
        /// threshold = 2 to the power of bits minus count, bits - 1 bits are read first. Values
        /// below the threshold are final; any other value takes one more bit. For count 5: bits 3
        /// and threshold 3, so two bits give 0 to 2 directly, while a read of 3 plus one extra bit
        /// b gives 6 - 3 + b, that is 3 or 4. For count 4, the threshold is 4, so two bits always
        /// suffice.
        /// </summary>
        public int ReadTruncatedBinary(int count)
	{
		int bits = IntMath2.GetFloorLog2(count) + 1;
		int threshold = (1 << bits) - count;
		int value = ReadUnsigned(bits - 1);
		if (value < threshold)
		{
			return value;
		}
		int extraBit = ReadUnsigned(1);
		return (value << 1) - threshold + extraBit;
	}
}

/// <summary>
/// Decodes one line coded in CCITT two-dimensional modes against the run lengths of a reference
/// line. Every error path sets position to lineWidth, which ends the decoding loop.
/// </summary>
internal sealed class FaxRunDecoder : TiffReaderBase2
{
    private readonly int lineWidth;
    /// <summary>
    /// The reference run lengths alternate between colors. runIndex is the next run to consume,
    /// referencePosition is the sum of the runs consumed so far, and position is the current column
    /// in the line being decoded.
    /// </summary>
    private int[] referenceRuns;
    private int runIndex;
    private int referencePosition;
    private int position;

    public FaxRunDecoder(IBitState state, int lineWidth, TiffStripReader reader, SelneNo.LoadOptions loadOptions)
        : base(reader, state, loadOptions)
    {
        this.lineWidth = lineWidth;
    }

    /// <summary>
    /// Must be called before each DecodeLine, since it resets all three cursors to the start of the
    /// line. The array reference is kept, not copied.
    /// </summary>
    public void SetReferenceLine(int[] runs)
    {
        this.referenceRuns = runs;
        this.runIndex = 0;
        this.referencePosition = 0;
        this.position = 0;
    }

    /// <summary>
    /// Without a reference line, a recovery message is issued and the line is treated as complete.
    /// Otherwise each pass reads a 7-bit code, looks it up in the mode table, passes the entry's
    /// GetFlags value to Consume, and acts on the mode until position reaches lineWidth.
    /// </summary>
    public void DecodeLine()
    {
        if (this.referenceRuns == null)
        {
            base.ApplyRecovery(StringTable.GetString(1523047706));
            this.position = this.lineWidth;
            return;
        }
        TiffStripReader reader = this.Context;
        IBitState state = this.GetFrame();
        int[] modeCodes = dlr.asdx();
        int[] runs = this.referenceRuns;
        int runCount = runs.Length;
        while (this.position < this.lineWidth)
        {
            RecoveryInfo info = reader.ReadBits(7, true);
            if (info.Owner == DecodeStatus.Error)
            {
                if (info.RecoveryMode != DataRecoveryMode.NoRecovery)
                {
                    base.ApplyRecovery(info.RecoveryMode, info.Message);
                }
                else
                {
                    base.ApplyRecovery(info.Message);
                }
                this.position = this.lineWidth;
                return;
            }
            PathCommand command = PathCommand.FromArray(modeCodes, info.Position);
            reader.Consume(command.GetFlags());
            switch (command.GetCommand())
            {
                // Pass mode needs two more reference runs. It moves referencePosition over one
                // pair and skips state by the distance from the current column. For example, with
                // referencePosition 10, position 10 and runs of 4 and 6, both become 20.
                case CcittMode.Pass:
                    if (this.runIndex + 1 >= runCount)
                    {
                        base.ApplyRecovery(StringTable.GetString(1523047873));
                        this.position = this.lineWidth;
                    }
                    else
                    {
                        this.referencePosition += runs[this.runIndex++];
                        this.referencePosition += runs[this.runIndex++];
                        int advance = this.referencePosition - this.position;
                        state.Skip(advance);
                        this.position += advance;
                    }
                    break;
                // Two run lengths are read, with code lengths of 13 then 12, or 12 then 13 when
                // state.GetCount() is 0. Only when both reads succeed does the reference move
                // forward, pair by pair, past runs that end at or before the new column.
                case CcittMode.Horiz:
                    int firstCodeLength = 13;
                    int secondCodeLength = 12;
                    if (state.GetCount() == 0)
                    {
                        firstCodeLength = 12;
                        secondCodeLength = 13;
                    }
                    if (this.ReadRunLength(firstCodeLength) && this.ReadRunLength(secondCodeLength))
                    {
                        while (this.runIndex < runCount - 1 && this.referencePosition + runs[this.runIndex] <= this.position)
                        {
                            this.referencePosition += runs[this.runIndex++];
                            this.referencePosition += runs[this.runIndex++];
                        }
                    }
                    break;
                case CcittMode.V0:
                    this.ApplyVerticalMode(0);
                    break;
                case CcittMode.VR:
                    this.ApplyVerticalMode(command.GetCount());
                    break;
                case CcittMode.VL:
                    this.ApplyVerticalMode(-command.GetCount());
                    break;
                // An end-of-line code skips the rest of the line.
                case CcittMode.EOL:
                    int remaining = this.lineWidth - this.position;
                    if (remaining > 0)
                    {
                        state.Skip(remaining);
                        this.position += remaining;
                    }
                    break;
                // Any other mode marks the line as complete.
                default:
                    this.position = this.lineWidth;
                    break;
            }
        }
    }

    /// <summary>
    /// The code table depends on whether state.GetCount() is 1. Make-up codes add to runLength and
    /// the loop continues. A terminating code adds its count, skips the whole run, resets state and
    /// advances position; for example, a make-up of 64 followed by a terminating 5 gives 69. A
    /// failed read, a code of 0 or less, or a Null or EOL entry returns false and ends the line.
    /// Any other mode leaves the loop running.
    /// </summary>
    private bool ReadRunLength(int codeLength)
    {
        int runLength = 0;
        IBitState state = this.GetFrame();
        int[] codes = state.GetCount() == 1 ? dlr.asdq() : dlr.asdr();
        bool done = false;
        bool result = true;
        while (!done)
        {
            RecoveryInfo info = this.Context.ReadBits(codeLength, true);
            int code = info.Position;
            if (code <= 0 || info.Owner != DecodeStatus.Success)
            {
                this.ApplyRecovery(info.Message);
                this.position = this.lineWidth;
                result = false;
                break;
            }
            PathCommand command = PathCommand.FromArray(codes, code);
            this.Context.Consume(command.GetFlags());
            switch (command.GetCommand())
            {
                case CcittMode.TermW:
                case CcittMode.TermB:
                    runLength += command.GetCount();
                    state.Skip(runLength);
                    state.Reset();
                    this.position += runLength;
                    done = true;
                    break;
                case CcittMode.MakeUpW:
                case CcittMode.MakeUpB:
                case CcittMode.MakeUp:
                    runLength += command.GetCount();
                    break;
                case CcittMode.Null:
                case CcittMode.EOL:
                    this.ApplyRecovery(StringTable.GetString(1523047839));
                    this.position = this.lineWidth;
                    done = true;
                    result = false;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// num starts as the end of the next reference run. When the line is already started or num +
    /// offset would be negative, num moves forward in pairs until it passes position. The new
    /// column is num + offset. For example, referencePosition 0, runs beginning 5 and 3, position 0
    /// and offset 1 give num 6 and an advance of 6. Then runs[0] is consumed, making
    /// referencePosition 5, and because 5 + 3 = 8 is not at or before 6, the loop stops.
    /// </summary>
    private void ApplyVerticalMode(int offset)
    {
        int num = this.referencePosition;
        if (this.runIndex < this.referenceRuns.Length)
        {
            num += this.referenceRuns[this.runIndex];
        }
        int step = 1;
        if (this.position > 0 || num + offset < 0)
        {
            // This loop moves only the local num; runIndex is updated after the move, from the
            // final position.
            while (this.runIndex + step + 1 < this.referenceRuns.Length && (num <= this.position || num + offset <= this.position))
            {
                num += this.referenceRuns[this.runIndex + step++];
                num += this.referenceRuns[this.runIndex + step++];
            }
        }
        num += offset;
        int advance = num - this.position;
        // A move that does not go forward is accepted only while no reference run has been
        // consumed.
        if (advance <= 0 && this.runIndex > 0)
        {
            base.ApplyRecovery(StringTable.GetString(1523047542));
            this.position = this.lineWidth;
            return;
        }
        this.GetFrame().Skip(advance);
        this.GetFrame().Reset();
        this.position = num;
        // When the new column lies before the consumed reference, one run is given back; at
        // runIndex 0 there is none to give back, so the line ends.
        if (this.referencePosition > this.position)
        {
            if (this.runIndex == 0)
            {
                base.ApplyRecovery(StringTable.GetString(1523047504));
                this.position = this.lineWidth;
                return;
            }
            this.referencePosition -= this.referenceRuns[--this.runIndex];
            return;
        }
        else
        {
            if (this.runIndex >= this.referenceRuns.Length)
            {
                return;
            }
            this.referencePosition += this.referenceRuns[this.runIndex++];
            while (this.referencePosition < this.lineWidth && this.runIndex < this.referenceRuns.Length - 1 && this.referencePosition + this.referenceRuns[this.runIndex] <= this.position)
            {
                this.referencePosition += this.referenceRuns[this.runIndex++];
                this.referencePosition += this.referenceRuns[this.runIndex++];
            }
            return;
        }
    }
}

/// <summary>
/// Builds an ExecutionScope2 from a name and returns it as an IStreamReader.
/// </summary>
internal sealed class StreamFactory
{
    public StreamFactory()
    {
    }

	public IStreamReader CreateTag(string name, string value)
	{
		ExecutionScope2 scope = new ExecutionScope2();
		scope.atpy(name);
		return scope;
	}
}

/// <summary>
/// Writes a palette decoder's mode byte and then its encoded bytes to a big-endian writer.
/// </summary>
internal sealed class ChildrenSerializer : ChildSerializerBase
{
	private PaletteDecoder decoder;

	private BigEndianWriter writer;

	public ChildrenSerializer(PaletteDecoder decoder, BigEndianWriter writer)
	{
		this.decoder = decoder;
		this.writer = writer;
	}

	/// <summary>
	/// One byte for the mode is written, then each encoded byte in order, with no length before
	/// them.
	/// </summary>
	public void Serialize()
	{
		this.writer.WriteUInt8(this.decoder.GetEncodingMode());
		for (int i = 0; i < this.decoder.GetEncodedData().Length; i++)
		{
			this.writer.WriteUInt8(this.decoder.GetEncodedData()[i]);
		}
	}
}

/// <summary>
/// Wraps an ARGB pixel loader. The two properties read straight from the wrapped loader, and each
/// Process or Load method passes itself and its arguments to the shared script engine's nzs call,
/// together with the resource stream and a key string.
/// </summary>
internal sealed class PixelLoaderProxy : SelneNo.IRasterImageArgb32PixelLoader, SelneNo.IRasterImageRawDataLoader, SelneNo.IPartialArgb32PixelLoader, SelneNo.IPartialRawDataLoader
{
	private readonly SelneNo.IRasterImageArgb32PixelLoader pixelLoader;
	private SelneNo.IPartialArgb32PixelLoader partialPixelLoader;
	private SelneNo.IPartialRawDataLoader partialRawDataLoader;
	private SelneNo.RawDataSettings rawDataSettings;

    public PixelLoaderProxy(SelneNo.IRasterImageArgb32PixelLoader pixelLoader)
	{
		this.pixelLoader = pixelLoader;
	}

	public bool IsRawDataAvailable => pixelLoader.IsRawDataAvailable;

	public SelneNo.RawDataSettings RawDataSettings => pixelLoader.RawDataSettings;

	public void Process(SelneNo.Rectangle rect, int[] data, SelneNo.Point src, SelneNo.Point dest)
	{
		ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "l,(<T`5T`[", new object[] { this, rect, data, src, dest });
	}

	public void LoadPartialArgb32Pixels(SelneNo.Rectangle rect, SelneNo.IPartialArgb32PixelLoader pixelLoader)
	{
		ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "AAZ4$`5T`Y", new object[] { this, rect, pixelLoader });
	}

	public void LoadRawData(SelneNo.Rectangle rect, SelneNo.RawDataSettings rawDataSettings, SelneNo.IPartialRawDataLoader rawDataLoader)
	{
		ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "/Af9A`5T`X", new object[] { this, rect, rawDataSettings, rawDataLoader });
	}

	public void Process(SelneNo.Rectangle rect, byte[] data, SelneNo.Point src, SelneNo.Point dest)
	{
		ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "UVamc`5T`g", new object[] { this, rect, data, src, dest });
	}

	public void Process(SelneNo.Rectangle rect, byte[] data, SelneNo.Point src, SelneNo.Point dest, SelneNo.LoadOptions loadOptions)
	{
		ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "I)<b<`5T`g", new object[] { this, rect, data, src, dest, loadOptions });
	}
}

internal sealed class TiffSignatureReader : DetectorBase
{
    public TiffSignatureReader()
    {
    }

    /// <summary>
    /// Reads up to 15 leading characters at position and checks them against four table prefixes.
    /// On a match, the IFD tags read at position + 12 are added to tags and true is returned. No
    /// match, or any exception during the reads, gives false.
    /// </summary>
    public bool TryParseHeader(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, long position, List<SelneNo.FileFormats.Tiff.TiffDataType> tags)
    {
        try
        {
            // Math.Min limits the read near the end of the stream, so a short tail yields a
            // shorter string that fails the prefix checks.
            var header = reader.dnks(position, Math.Min(15, reader.Length - position));
            int offset;
            if (header.StartsWith(StringTable.GetString(1522906474))
                || header.StartsWith(StringTable.GetString(1522906436))
                || header.StartsWith(StringTable.GetString(1522906422))
                || header.StartsWith(StringTable.GetString(1522906403)))
            {
                offset = 12;
            }
            else
            {
                return false;
            }

            tags.AddRange(TiffExifReader.ReadIfdTagArray(reader, position + offset));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}

/// <summary>
/// Turns a CSS value list into segments, each holding up to four lengths, a color, a flag and a
/// closed marker.
/// </summary>
internal sealed class PathCollection : StyleValueBase
{
    private bool isClosed;
    /// <summary>
    /// The list is created with the field, so Segments() is never null; it returns the list itself,
    /// not a copy.
    /// </summary>
    private IList<ClipSegment> segments = new List<ClipSegment>();

    /// <summary>
    /// value must be a ValueList. Items are handled in order: the auae marker sets isClosed and
    /// returns at once, dropping the segment in progress. auaa stores the current segment and
    /// starts a new one, auef sets its flag, a ColorValue sets its tag, and any other item fills
    /// the first, second, third and end points by position. So two auaa markers in an otherwise
    /// plain list give three segments, and an empty list gives one empty segment.
    /// </summary>
    private PathCollection(ValueCodeBase value)
        : base(value)
    {
        var pageData = (ValueList)value;
        var layer = new ClipSegment();
        var index = 0;
        foreach (ValueCodeBase item in pageData)
        {
            if (item == CssValues.CssValueSet.auae)
            {
                this.isClosed = true;
                return;
            }
            else if (item == CssValues.CssValueSet.auaa)
            {
                // end of layer? save it and do the next!
                this.Segments().Add(layer);
                layer = new ClipSegment();
                index = 0;
            }
            else if (item == CssValues.CssValueSet.auef)
            {
                layer.SetFlag(true);
            }
            else if (item is ColorValue)
            {
                layer.SetTag(ColoredObject.Create(item));
            }
            else
            {
                if (index == 0)
                {
                    layer.SetFirstPoint(CssLength.Create(item));
                }
                else if (index == 1)
                {
                    layer.SetSecondPoint(CssLength.Create(item));
                }
                else if (index == 2)
                {
                    layer.SetThirdPoint(CssLength.Create(item));
                }
                else if (index == 3)
                {
                    layer.SetEndPoint(CssLength.Create(item));
                }

                // jump to next point
                index++;
            }
        }

        // The last segment is added even when it received no items.
        this.Segments().Add(layer);
    }

    internal static PathCollection Create(ValueCodeBase value)
    {
        return new PathCollection(value);
    }

    public bool IsClosed()
    {
        return this.isClosed;
    }

    public IList<ClipSegment> Segments()
    {
        return this.segments;
    }


    /// <summary>
    /// A plain holder whose setters are internal. Fields remain null or false until the parser sets
    /// them.
    /// </summary>
    public sealed class ClipSegment
    {
        private CssMeasure firstPoint;
        private CssMeasure secondPoint;
        private CssMeasure thirdPoint;
        private CssMeasure endPoint;
        private ColoredObject tag;
        private bool flag;

        public ClipSegment()
        {
        }

        public CssMeasure GetFirstPoint()
        {
            return this.firstPoint;
        }

        internal void SetFirstPoint(CssMeasure value)
        {
            this.firstPoint = value;
        }

        public CssMeasure GetSecondPoint()
        {
            return this.secondPoint;
        }

        internal void SetSecondPoint(CssMeasure value)
        {
            this.secondPoint = value;
        }

        public CssMeasure GetThirdPoint()
        {
            return this.thirdPoint;
        }

        internal void SetThirdPoint(CssMeasure value)
        {
            this.thirdPoint = value;
        }

        public CssMeasure GetEndPoint()
        {
            return this.endPoint;
        }

        internal void SetEndPoint(CssMeasure value)
        {
            this.endPoint = value;
        }

        public ColoredObject GetTag()
        {
            return this.tag;
        }

        internal void SetTag(ColoredObject value)
        {
            this.tag = value;
        }

        public bool GetFlag()
        {
            return this.flag;
        }

        internal void SetFlag(bool value)
        {
            this.flag = value;
        }
    }
}

internal sealed class TextElement2 : StyleValueBase
{
    private CssMeasure text;
    /// <summary>
    /// value must be a ColorData, or the cast throws before CssLength.Create runs.
    /// </summary>
    private TextElement2(ValueCodeBase value)
        : base(value)
    {
        this.text = CssLength.Create((ColorData)value);
    }

    internal static TextElement2 Create(ValueCodeBase value)
    {
        return new TextElement2(value);
    }

    public CssMeasure Text()
    {
        return this.text;
    }
}

internal sealed class PlaceholderBlock2
{
    public PlaceholderBlock2()
    {
    }
}

/// <summary>
/// Mutable public fields that start at false and 0 until the caller assigns them.
/// </summary>
internal sealed class PackedHeader2
{
    public bool isFlagged;
    public short valueA;
    public short valueB;
    public int valueC;
    public int valueD;

    public PackedHeader2()
    {
    }
}
