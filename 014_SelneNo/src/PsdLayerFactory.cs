/*
 * Builds text layers for a layered image model and reads and edits the key-value trees stored in
 * its metadata. ParseDictionary and BuildMetadataDictionary encode a string with a named encoding
 * and parse it through ParseBytes into a nested dictionary; TryWriteBounds writes scaled layer
 * bounds into a list inside such a tree. CreateLayer first registers the text with the shared
 * image resource through AddText. It then uses the returned index inside the warped-text
 * descriptor that CreateResources places first, and hands that descriptor to the layer's resource
 * processor.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Tag]
internal sealed partial class PsdLayerFactory
{
    /// <summary>
    /// Supplies the signature that CreateKeyedBlock passes to KeyedBlock together with the hashed
    /// key.
    /// </summary>
    internal static int GetSignature() { return 943868237; }

    /// <summary>
    /// Parses source into a tree, serializes text and stores the resulting bytes at key, so the
    /// returned dictionary is the parsed source with one value set or replaced.
    /// </summary>
    internal static Dictionary<string, object> BuildMetadataDictionary(string source, string key, string text)
    {
        byte[] d = null;
        var e = ParseBytes(EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312971220)).GetBytes(source));
        // The suffix is appended only when missing, so a text that already ends with it is stored
        // unchanged rather than doubled.
        if (!text.EndsWith(StringDecoder.DecodeString(312691327)))
        {
            string f = text + StringDecoder.DecodeString(312691327);
            text = f;
        }
        byte[] g = PdfValueSerializer.EncodeStringBytes(text, null);
        d = g;
        ValueTreeAccessor.SetValue(e, key, d);
        return e;
    }

    internal static Dictionary<string, object> ParseDictionary(string source)
    {
        var encoding = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312971220));
        string s = source;
        var d = ParseBytes(encoding.GetBytes(s));
        return d;
    }

    /// <summary>
    /// Returns true only when the section holds the creator entry and the list found under the full
    /// creator string is non-null and non-empty; otherwise the tree is left as it was.
    /// </summary>
    internal static bool TryWriteBounds(Dictionary<string, object> dictionary, RectangleF bounds, IDocumentMetadata metadata, double scale)
    {
        var f = ValueTreeAccessor.GetDictionary(dictionary, metadata.GetSectionKey());
        // Only the part before the first '.' is checked here, e.g. "a.b" checks for key "a"; a
        // creator without a dot is checked whole.
        if (f.ContainsKey(metadata.GetCreator().Split('.')[0]))
        {
            var g = ValueTreeAccessor.GetList(f, metadata.GetCreator());

            if (g is not null && g.Count > 0)
            {
                // Each edge is divided by scale and rounded to five decimals, e.g. Left 100 with
                // scale 3 gives 33.33333.
                double left = Math.Round(bounds.Left / scale, 5);
                double top = Math.Round(bounds.Top / scale, 5);
                double right = Math.Round(bounds.Right / scale, 5);
                double bottom = Math.Round(bounds.Bottom / scale, 5);
                // The four statements fill indices 0 to 31 once each: even slots get horizontal
                // values (0, 2 and 20 to 30 get right, 4 to 18 get left), and odd slots get
                // vertical ones (1 to 11, 29 and 31 get bottom, 13 to 27 get top).
                g[4] = g[6] = g[8] = g[10] = g[12] = g[14] = g[16] = g[18] = left;
                g[13] = g[15] = g[17] = g[19] = g[21] = g[23] = g[25] = g[27] = top;
                g[0] = g[2] = g[20] = g[22] = g[24] = g[26] = g[28] = g[30] = right;
                g[1] = g[3] = g[5] = g[7] = g[9] = g[11] = g[29] = g[31] = bottom;
                return true;
            }
        }
        return false;
    }

    internal static TextLayer CreateLayer(int colorMode, PsdLayerInfo layerInfo, string text, Rectangle bounds)
    {
        // AddText receives the original text and a rectangle at the origin with the layer's size,
        // and the index it returns ends up in the descriptor.
        int textIndex = AddText(layerInfo, text, new RectangleF(PointF.Empty, (SizeF)bounds.Size));
        // From here on, the text used for the name and resources has trailing '\r' characters
        // removed and the decoded suffix added.
        text = text.TrimEnd('\r') + StringDecoder.DecodeString(312691213);

        // Layer names are limited to 255 characters.
        string layerName = text.Substring(0, Math.Min(255, text.Length));

        ResourceBase[] resources = CreateResources(colorMode, bounds, text, textIndex);

        var layer = TextLayer.Create();
        layer.SetResources(resources);
        layer.SetTop(bounds.Top);
        layer.SetLeft(bounds.Left);
        layer.SetBottom(bounds.Bottom);
        layer.SetRight(bounds.Right);
        layer.GetHeader().SetWidth(bounds.Width);
        layer.GetHeader().SetHeight(bounds.Height);
        layer.SetFlags(ColorMode.Duotone);
        layer.SetName(layerName);
        layer.SetOpacity(255);
        layer.SetVisible(true);

        // Every buffer is zero-filled at width times height bytes, e.g. a 100 by 20 layer gets
        // eight 2000-byte arrays across the four channels.
        int channelLength = bounds.Width * bounds.Height;

        // One empty channel each for transparency, red, green and blue.
        var canvasChannels = new PsdChannelInfo[4];

        var channelAlpha = new PsdChannelInfo();
        channelAlpha.SetChannelId(-1);
        channelAlpha.SetData(new byte[channelLength]);
        channelAlpha.SetInfoData(new byte[channelLength]);
        canvasChannels[0] = channelAlpha;

        var channelRed = new PsdChannelInfo();
        channelRed.SetChannelId(0);
        channelRed.SetData(new byte[channelLength]);
        channelRed.SetInfoData(new byte[channelLength]);
        canvasChannels[1] = channelRed;

        var channelGreen = new PsdChannelInfo();
        channelGreen.SetChannelId(1);
        channelGreen.SetData(new byte[channelLength]);
        channelGreen.SetInfoData(new byte[channelLength]);
        canvasChannels[2] = channelGreen;

        var channelBlue = new PsdChannelInfo();
        channelBlue.SetChannelId(2);
        channelBlue.SetData(new byte[channelLength]);
        channelBlue.SetInfoData(new byte[channelLength]);
        canvasChannels[3] = channelBlue;

        layer.SetChannels(canvasChannels);

        // The cast relies on CreateResources always putting the warped-text descriptor at index 0.
        layer.SetResourceProcessor(new LayerEventHandler(layer, layerInfo, (WarpedTextDescriptor)resources[0]));

        return layer;
    }

    /// <summary>
    /// Reads a single value from the start of the bytes; the cast throws if that value is not a
    /// string-keyed dictionary.
    /// </summary>
    private static Dictionary<string, object> ParseBytes(byte[] data)
    {
        byte[] b = data;
        var c = new ValueTreeAccessor(new ByteStreamReader(b));
        Dictionary<string, object> d = (Dictionary<string, object>)c.ReadValue();
        return d;
    }

    private static int AddText(PsdLayerInfo layerInfo, string text, RectangleF bounds)
    {
        // The first text added to layer info without global resources installs the three default
        // resources.
        if (layerInfo.GetGlobalResources() == null)
        {
            layerInfo.SetGlobalResources(new ResourceBase[] { CreateKeyedBlock(), CreateImageResource(), CreateDefaultResource() });
        }

        var d = layerInfo.FindImageResource();

        // When no image resource is found, a new one is appended to a copy of the global array and
        // the array is replaced, so existing entries keep their order.
        if (d == null)
        {
            d = CreateImageResource();
            var list = new List<ResourceBase>(layerInfo.GetGlobalResources());
            list.Add(d);
            layerInfo.SetGlobalResources(list.ToArray());
        }

        if (d == null) throw new PsdImageException(StringDecoder.DecodeString(312971235));
        // The index from AppendText becomes the textIndex stored in the descriptor's integer
        // block.
        return d.AppendText(text, bounds);
    }

    /// <summary>
    /// Content comes from a named text resource and the version starts at 0.
    /// </summary>
    private static ImageResource CreateImageResource()
    {
        var imageResource = new ImageResource();
        imageResource.SetContent(ResourceLoader2.ReadText(StringDecoder.DecodeString(312971183)));
        imageResource.SetVersion(0);

        return imageResource;
    }

    /// <summary>
    /// The block pairs GetSignature with a hash of a decoded name and carries an empty payload.
    /// </summary>
    private static ResourceBase CreateKeyedBlock()
    {
        int key = ValueFactory.HashString(StringDecoder.DecodeString(312971080));
        var keyedBlock = new KeyedBlock(GetSignature(), key);
        keyedBlock.SetData(new byte[0]);
        return keyedBlock;
    }

    /// <summary>
    /// Wraps the serialized TextFormatting for the bounds as the descriptor's last child item.
    /// </summary>
    private static BinaryDataItem CreateTextFormattingItem(Rectangle bounds)
    {
        var tr = new TextFormatting(bounds);

        var r = new BinaryDataItem(new ClassIdentifier(StringDecoder.DecodeString(312971103)));
        r.SetData(tr.Serialize());

        return r;
    }

    /// <summary>
    /// All four values are in points, in the order x, y, boundX, boundY; callers pass the right and
    /// bottom edges as boundX and boundY, so Rectangle(10, 20, 100, 50) yields 10, 20, 110 and 70.
    /// </summary>
    private static KeyedStreamBlock[] CreateBoundsItems(int x, int y, int boundX, int boundY)
    {
        var ret = new KeyedStreamBlock[4];

        var xValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312971116)));
        xValue.SetValue(x);
        xValue.SetUnitType(MeasureUnit.Points);
        ret[0] = xValue;

        var yValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312971107)));
        yValue.SetValue(y);
        yValue.SetUnitType(MeasureUnit.Points);
        ret[1] = yValue;

        var boundXValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312971126)));
        boundXValue.SetValue(boundX);
        boundXValue.SetUnitType(MeasureUnit.Points);
        ret[2] = boundXValue;

        var boundYValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312971021)));
        boundYValue.SetValue(boundY);
        boundYValue.SetUnitType(MeasureUnit.Points);
        ret[3] = boundYValue;

        return ret;
    }

    private static WarpedTextDescriptor CreateWarpedTextDescriptor(Rectangle bounds, string text, int textIndex)
    {
        var descriptor = new WarpedTextDescriptor(new ClassIdentifier(StringDecoder.DecodeString(312971103)), new ClassIdentifier(0));

        // The eight children have fixed slots: the text at 0, three enum records at 1 to 3, two
        // bounds definitions at 4 and 5, the text index at 6 and the formatting at 7.
        var childItems = new KeyedStreamBlock[8];

        var textItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312971008)));
        textItem.SetText(text);
        childItems[0] = textItem;

        childItems[1] = new EnumTypeRecord
        (
            new ClassIdentifier(StringDecoder.DecodeString(312971031)),
            new ClassIdentifier(StringDecoder.DecodeString(312971031)),
            new ClassIdentifier(StringDecoder.DecodeString(312700658))
        );

        childItems[2] = new EnumTypeRecord
        (
            new ClassIdentifier(StringDecoder.DecodeString(312971042)),
            new ClassIdentifier(StringDecoder.DecodeString(312971042)),
            new ClassIdentifier(StringDecoder.DecodeString(312971065))
        );

        childItems[3] = new EnumTypeRecord
        (
            new ClassIdentifier(StringDecoder.DecodeString(312970956)),
            new ClassIdentifier(StringDecoder.DecodeString(312970947)),
            new ClassIdentifier(StringDecoder.DecodeString(312970966))
        );

        childItems[4] = new ClassDefinition(
            new ClassIdentifier(StringDecoder.DecodeString(312942605)),
            new ClassIdentifier(StringDecoder.DecodeString(312942605)),
            StringDecoder.DecodeString(312671224),
            CreateBoundsItems(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom));

        // CreateBoundsItems is called again here, so this definition gets its own value objects
        // rather than sharing those of slot 4.
        childItems[5] = new ClassDefinition(
            new ClassIdentifier(StringDecoder.DecodeString(312970989)),
            new ClassIdentifier(StringDecoder.DecodeString(312970989)),
            StringDecoder.DecodeString(312671224),
            CreateBoundsItems(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom));

        var angle = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312971003)));
        angle.SetValue(textIndex);
        childItems[6] = angle;

        childItems[7] = CreateTextFormattingItem(bounds);

        descriptor.SetItems(childItems);

        descriptor.SetTextVersion(50);
        descriptor.SetWarpVersion(1);
        // The matrix is 1, 0, 0, 1 followed by the layer's left and top, e.g. 1, 0, 0, 1, 10, 20
        // for a rectangle at (10, 20).
        descriptor.SetTransformMatrix(new double[] { 1, 0, 0, 1, bounds.Left, bounds.Top });
        descriptor.SetDescriptorVersion(16);
        descriptor.SetClassName(StringDecoder.DecodeString(312671224));
        descriptor.SetWarpClassName(StringDecoder.DecodeString(312671224));
        descriptor.SetVersion(1);

        return descriptor;
    }

    /// <summary>
    /// Only the trailing default list depends on colorMode; the first three entries are the
    /// descriptor, a value built from the text and a wrapper with no effect.
    /// </summary>
    private static ResourceBase[] CreateResources(int colorMode, Rectangle layerDimensions, string text, int textIndex)
    {
        var list = new List<ResourceBase>();
        // This must stay first, because CreateLayer casts resources[0] to WarpedTextDescriptor.
        list.Add(CreateWarpedTextDescriptor(layerDimensions, text, textIndex));
        list.Add(ValueFactory.CreateFromText(text));
        list.Add(ValueFactory.CreateWrapper(EffectKind.None));
        list.AddRange(ValueFactory.CreateDefaultList(colorMode));
        return list.ToArray();
    }
}
