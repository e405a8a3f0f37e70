/*
 * Reads one image block from the document's data tree and draws it. WriteDocument pops two items
 * from the context (a count holder and a reader that supplies raw image bytes), then pops the
 * remaining value/key pairs from the document and copies the recognized ones (names, height, color
 * space, mode, width) into a new ImageDataSettings. WriteLayer then builds a raster of that size
 * from the settings, flips it vertically and draws it. WriteDocument must run before WriteLayer,
 * because imageData is only created during parsing.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

/// <summary>
/// Imports private Illustrator image data and draws it.
/// </summary>
internal sealed class AiLayerImporter : IAiDocumentWriter
{
    /// <summary>
    /// ai8_Data
    /// </summary>
    private ImageDataSettings imageData;
    private int offsetX;
    private int offsetY;

    public AiLayerImporter()
    {
    }

    /// <summary>
    /// Processes private Illustrator data.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="context">The processing context.</param>
    /// <param name="name">Name of data tree node.</param>
    /// <param name="version">Version of the Adobe Illustrator document.</param>
    /// <param name="converter">The value converter.</param>
    public void WriteDocument(AiDocument document, AiDocumentContext context, string name,
        AiFormatVersion version, ValueConverter converter)
    {
        // The order is fixed: node[0] must be the reader that holds the image bytes, and node[1]
        // must hold the count.
        IAiDocumentWriter[] node = context.PopItems(2);

        // struct that contains the count info
        MappedType11 countChildrenInfo = node[1] as MappedType11;

        // struct that contains the image data
        AiFormatReader nameChildrenInfo = node[0] as AiFormatReader;

        // Either wrong item type stops parsing with an exception; there is no fallback.
        if (countChildrenInfo == null)
        {
            throw new Exception(StringTable.DecodeString(2109492955));
        }

        if (nameChildrenInfo == null)
        {
            throw new Exception(StringTable.DecodeString(2109492754));
        }

        // Only the items beyond the counted ones are read as pairs. For example, 14 document items
        // with a count of 4 leave 10 items, which is 5 value/key pairs.
        int remainingchildrenCount = document.GetCount() - countChildrenInfo.GetCount();
        // Pairs need an even total, so a remainder of 9 throws here before anything is popped.
        if (remainingchildrenCount % 2 > 0)
        {
            throw new Exception(StringTable.DecodeString(2109492772));
        }

        // get types of remaining children t1, t2, t1, t2...
        IRendererBinder[] types = document.PopItems(remainingchildrenCount);
        parseChildrenType(types, nameChildrenInfo.GetData());
    }

    /// <summary>
    /// Processes the children type.
    /// </summary>
    /// <param name="types">The value and type pairs.</param>
    /// <param name="ai8Data">The image data.</param>
    private void parseChildrenType(IRendererBinder[] types, byte[] ai8Data)
    {
        // Each call starts from fresh settings, so values from an earlier document never carry
        // over.
        imageData = new ImageDataSettings();
        imageData.SetData(ai8Data);

        // The layout is value at types[i] and key name at types[i + 1], which is why the loop
        // steps by two.
        for (int i = 0; i < types.Length; i += 2)
        {
            ElementName typeName = types[i + 1] as ElementName;
            string key = typeName.Describe();
            // A pair whose key describes as null is skipped.
            if (key == null)
            {
                continue;
            }

            // The key table is built only on first use and kept in a shared static, so later calls
            // and instances reuse it. Its ten keys map to indexes 0 to 9, and each case below
            // handles two of them.
            if (ResourceIndexTables.PropertyKeys == null)
            {
                Dictionary<string, int> keys = new Dictionary<string, int>(10);
                keys.Add(StringTable.DecodeString(2109492856), 0);
                keys.Add(StringTable.DecodeString(2109492837), 1);
                keys.Add(StringTable.DecodeString(2109501703), 2);
                keys.Add(StringTable.DecodeString(2109492845), 3);
                keys.Add(StringTable.DecodeString(2109498543), 4);
                keys.Add(StringTable.DecodeString(2109492635), 5);
                keys.Add(StringTable.DecodeString(2109501807), 6);
                keys.Add(StringTable.DecodeString(2109492608), 7);
                keys.Add(StringTable.DecodeString(2109501654), 8);
                keys.Add(StringTable.DecodeString(2109501517), 9);
                ResourceIndexTables.PropertyKeys = keys;
            }

            int keyIndex;
            // Keys that are not in the table are skipped without error.
            if (!ResourceIndexTables.PropertyKeys.TryGetValue(key, out keyIndex))
            {
                continue;
            }

            switch (keyIndex)
            {
                // Names are read either from a single name element or from a composite whose
                // children become the name array. Any other value type throws below.
                case 0:
                case 1:
                    ElementName strRef = types[i] as ElementName;
                    CompositeNode2 arr = types[i] as CompositeNode2;

                    if (strRef != null)
                    {
                        imageData.SetNames(new string[] { strRef.Describe() });
                        break;
                    }

                    if (arr != null)
                    {
                        List<string> refs = new List<string>();

                        // Each child is cast directly, so a child that is not an ElementName
                        // throws InvalidCastException.
                        for (int inda = 0; inda < arr.GetChildren().Length; inda++)
                        {
                            refs.Add(((ElementName)arr.GetChildren()[inda]).Describe());
                        }

                        imageData.SetNames(refs.ToArray());
                        break;
                    }

                    throw new Exception(StringTable.DecodeString(2109492616));

                case 2:
                case 3:
                    // A height value of any other type is ignored, and the settings keep whatever
                    // height they had.
                    GradientScalarAdapter heightValue = types[i] as GradientScalarAdapter;

                    if (heightValue == null)
                    {
                        break;
                    }

                    imageData.SetHeight(heightValue.GetIndex());
                    break;

                case 4:
                case 5:
                    ElementName value = types[i] as ElementName;

                    if (value == null)
                    {
                        break;
                    }

                    // The color space name passes through ConvertTypeName before it is wrapped.
                    string sValue = ConvertTypeName(value.Describe());
                    imageData.SetColorSpace(new ColorSpaceHandler(new StringValueHolder(sValue), null));
                    break;

                case 6:
                case 7:
                    GradientScalarAdapter valInt = types[i] as GradientScalarAdapter;

                    if (valInt == null)
                    {
                        break;
                    }

                    imageData.SetMode(valInt.GetIndex());
                    break;

                // As with height and mode, a width of another type is silently skipped.
                case 8:
                case 9:
                    GradientScalarAdapter widthValue = types[i] as GradientScalarAdapter;

                    if (widthValue != null)
                    {
                        imageData.SetWidth(widthValue.GetIndex());
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Maps four specific names to their replacements. Any other name comes back unchanged.
    /// </summary>
    private string ConvertTypeName(string name)
    {
        if (name == StringTable.DecodeString(2109501865))
        {
            return StringTable.DecodeString(2109492687);
        }

        if (name == StringTable.DecodeString(2109492698))
        {
            return StringTable.DecodeString(2109492732);
        }

        if (name == StringTable.DecodeString(2109492672))
        {
            return StringTable.DecodeString(2109492716);
        }

        if (name == StringTable.DecodeString(2109501799))
        {
            return StringTable.DecodeString(2109492509);
        }

        return name;
    }

    /// <summary>
    /// This writer applies no style.
    /// </summary>
    public void WriteStyle(IAttributeSetter attributeSetter)
    {
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        canvas.ResetBrush();
        // The coordinate scale is the reciprocal of the pixel size. For example, 200×100 pixels
        // gives 0.005 and 0.01.
        canvas.SetCoordinate(1f / imageData.GetWidth(), 1f / imageData.GetHeight(), false);
        // The image has no source raster and is sized from the parsed width and height.
        TransformedRasterImage image = new TransformedRasterImage((RasterImage)null, imageData.GetWidth(), imageData.GetHeight());
        // The finally block disposes the image even if saving or drawing throws.
        try
        {
            // Fills the whole image rectangle in one call with the pixel values computed from the
            // settings.
            image.SaveArgb32Pixels(new Rectangle(0, 0, imageData.GetWidth(), imageData.GetHeight()), imageData.ComputeOffsets());
            // The pixels are mirrored vertically before drawing, so the first stored row ends up
            // at the bottom.
            image.RotateFlip(RotateFlipType.RotateNoneFlipY);
            // SourceCopy replaces the canvas pixels under the image instead of blending with them.
            canvas.DrawImage(image, new PointF(offsetX, offsetY),
                new SizeF((float)imageData.GetWidth(), (float)imageData.GetHeight()), BlendMode2.SourceCopy, true);
        }
        finally
        {
            ((IDisposable)image).Dispose();
        }

        // Resets the matrix so the scale set above does not affect whatever is drawn next on the
        // canvas.
        canvas.ResetMatrix();
    }
}
