/*
 * Keeps a chunk payload as raw bytes that hold a text-encoded dictionary of text layers, and edits
 * that dictionary. Each edit follows the same steps: parse the payload (LoadDictionary), detect
 * which of two layouts it uses (DetectLayerFormat, GetLayerKeys), pick the matching name table
 * provider (CreateReader), change the dictionary, then serialize it and store the result. The
 * payload is replaced only as the last step, so an exception partway through leaves the stored
 * bytes unchanged.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using System;
using System.Collections.Generic;
using System.Text;

[StringValue]
internal sealed class PsdLayerData : ChunkDescriptor
{
    private byte[] array;

    public override int GetSize()
    {
        return 1417180210;
    }

    /// <summary>
    /// Returns the payload length, or 0 when no payload has been set. It is not computed from the
    /// byte contents.
    /// </summary>
    public override int GetCrc()
    {
        int num = 0;
        if (array != null)
        {
            num += array.Length;
        }

        return num;
    }

    public override int GetFlags()
    {
        return 5;
    }

    public byte[] GetPayload()
    {
        return array;
    }

    public void SetPayload(byte[] value)
    {
        array = value;
    }

    public override int GetId()
    {
        return 943868237;
    }

    /// <summary>
    /// A payload must be set first, because array.Length is read. The whole array is decoded with
    /// the same named encoding that the rest of this class uses.
    /// </summary>
    internal string GetPayloadText()
    {
        Encoding preferredEncoding = EncodingHelper.GetEncoding(ResourceStrings2.GetString(-923675293));
        return preferredEncoding.GetString(array, 0, array.Length);
    }

    internal void SetPayloadText(string value)
    {
        array = EncodingHelper.GetEncoding(ResourceStrings2.GetString(-923675293))
            .GetBytes(value);
    }

    /// <summary>
    /// Parses the payload the same way LoadDictionary does, then reads the list under the
    /// current-layout key. If that lookup throws, it retries with the legacy-layout key and its own
    /// text field key, and any exception from the retry propagates. Names are returned in list
    /// order.
    /// </summary>
    public string[] GetLayerNames()
    {
        List<object> list;

        var accessor = new DictionaryPathAccessor(new ByteReader2(EncodingHelper
            .GetEncoding(ResourceStrings2.GetString(-923675293))
            .GetBytes(ResourceStrings2.GetString(-923784026) + GetPayloadText() +
                      ResourceStrings2.GetString(-923784020))));
        var dataDict =
            (Dictionary<string, object>) accessor.ReadValue();

        var fillKey = string.Empty;
        try
        {
            list = DictionaryPathAccessor.GetList(dataDict, ResourceStrings2.GetString(-923784269));
            fillKey = ResourceStrings2.GetString(-923320000);
        }
        catch
        {
            list = DictionaryPathAccessor.GetList(dataDict, ResourceStrings2.GetString(-923784738));
            fillKey = ResourceStrings2.GetString(-923784908);
        }

        var ret = new List<string>();
        foreach (var item in list)
        {
            string val = PdfValueEncoder.DecodeText(DictionaryPathAccessor.GetBytes(item, fillKey));
            ret.Add(val);
        }

        return ret.ToArray();
    }

    /// <summary>
    /// Appends a layer built from the layout's template and a layout entry whose bounds are written
    /// at scale 1.0, then returns the new layer's index. With 3 existing layers, the list grows to
    /// 4 and the method returns 3.
    /// </summary>
    public int AddLayer(string text, RectangleF fontBounds)
    {
        byte[] data;
        var dataDict = LoadDictionary();
        // The provider is created before any change, so a payload that matches neither provider
        // throws and leaves the payload untouched.
        var reader = CreateReader(dataDict);

        string objKey;
        string dataKey;
        var layer = PsdLayerFactory2.LoadMetadata(GetLayerKeys(dataDict, out objKey, out dataKey), dataKey, text);
        var objects = DictionaryPathAccessor.GetList(dataDict, objKey);
        objects.Add(layer);
        DictionaryPathAccessor.SetValue(dataDict, objKey, objects);

        var layerText = PsdLayerFactory2.ParseMetadata(GetTextTemplate(dataDict));
        PsdLayerFactory2.TryWriteLayerBounds(layerText, fontBounds, reader, 1.0);
        var layerList = DictionaryPathAccessor.GetList(dataDict, reader.GetAuthor());
        layerList.Add(layerText);
        DictionaryPathAccessor.SetValue(dataDict, reader.GetAuthor(), layerList);

        // The stored form leaves out two bytes at each end of the serialized output. A 100-byte
        // result is kept as the 96 bytes at offsets 2 through 97. RemoveLayer and WriteDescriptor
        // trim the same way.
        var encodedBytes = PdfValueEncoder.SerializeValue(dataDict);
        data = new byte[encodedBytes.Length - 4];
        Array.Copy(encodedBytes, 2, data, 0, data.Length);
        array = data;
        var layerCount = objects.Count - 1;
        return layerCount;
    }

    public override void WriteBody(StreamContainer stream, int paddedSize)
    {
        WriteOwnHeader(stream);
        stream.Write(array);
    }

    /// <summary>
    /// Chooses the provider by which marker key the dictionary holds. The first key is checked
    /// first and wins if both are present. If neither is present, the method throws
    /// PsdImageException.
    /// </summary>
    internal static DocumentNode CreateReader(Dictionary<string, object> dataDict)
    {
        if (dataDict.ContainsKey(ResourceStrings2.GetString(-923326934)))
        {
            return new NameTableProvider();
        }

        if (dataDict.ContainsKey(ResourceStrings2.GetString(-923784762)))
        {
            return new LegacyNameTableProvider();
        }

        throw new PsdImageException(ResourceStrings2.GetString(-923784014));
    }

    internal void RemoveLayer(int index)
    {
        var dataDict = LoadDictionary();
        var reader = CreateReader(dataDict);
        string objKey;
        string dataKey;
        GetLayerKeys(dataDict, out objKey, out dataKey);
        var objects = DictionaryPathAccessor.GetList(dataDict, objKey);

        // An index that is out of range throws from List.RemoveAt. The layout entry at the same
        // index, when there is one, is removed too, which keeps both lists in step.
        objects.RemoveAt(index);
        DictionaryPathAccessor.SetValue(dataDict, objKey, objects);
        var layerList = DictionaryPathAccessor.GetList(dataDict, reader.GetAuthor());
        if (index < layerList.Count)
        {
            layerList.RemoveAt(index);
            DictionaryPathAccessor.SetValue(dataDict, reader.GetAuthor(), layerList);
        }

        var data = PdfValueEncoder.SerializeValue(dataDict);
        var data2 = new byte[data.Length - 4];
        Array.Copy(data, 2, data2, 0, data2.Length);
        array = data2;
    }

    /// <summary>
    /// Wraps the payload text between two fixed resource strings, re-encodes it and parses the
    /// result. The cast throws if the parsed value is not a Dictionary&lt;string, object&gt;.
    /// </summary>
    internal Dictionary<string, object> LoadDictionary()
    {
        Encoding preferredEncoding = EncodingHelper.GetEncoding(ResourceStrings2.GetString(-923675293));
        string prefix = ResourceStrings2.GetString(-923784026);
        var accessor = new DictionaryPathAccessor(new ByteReader2(preferredEncoding.GetBytes(
            prefix + GetPayloadText() + ResourceStrings2.GetString(-923784020))));
        return (Dictionary<string, object>) accessor.ReadValue();
    }

    internal string DecodeJson(Dictionary<string, object> dataDict)
    {
        var data = PdfValueEncoder.SerializeValue(dataDict);
        var strDecoded = EncodingHelper.GetEncoding(ResourceStrings2.GetString(-923675293))
            .GetString(data, 0, data.Length);
        // Drops two characters at each end of the serialized text, which gives the same text
        // form that SetPayloadText stores.
        strDecoded = strDecoded.Substring(2, strDecoded.Length - 4);
        return strDecoded;
    }

    /// <summary>
    /// Decodes this chunk through TextStyleCache and maps the result onto a ContentHolder;
    /// WriteDescriptor does the reverse.
    /// </summary>
    internal ContentHolder ReadDescriptor()
    {
        return DictionaryMapper.DeserializeAs(TextStyleCache.Decode(this));
    }

    internal void WriteDescriptor(ContentHolder descriptor)
    {
        var encodedBytes = PdfValueEncoder.SerializeValue(DictionaryMapper.ToDictionary(descriptor));
        var data2 = new byte[encodedBytes.Length - 4];
        Buffer.BlockCopy(encodedBytes, 2, data2, 0, data2.Length);
        SetPayload(data2);
    }

    /// <summary>
    /// Rebuilds the layer at layerIndex with new text, then sets the font size and fill color on
    /// each of its style entries. layerIndex must be inside the object list, or the list indexer
    /// throws.
    /// </summary>
    internal void UpdateTextStyle(int layerIndex, string text, double fontSize, Color color)
    {
        var dataDict = LoadDictionary();
        var reader = CreateReader(dataDict);

        string objKey;
        string dataKey;
        var template = GetLayerKeys(dataDict, out objKey, out dataKey);
        var objects = DictionaryPathAccessor.GetList(dataDict, objKey);
        var layer = PsdLayerFactory2.LoadMetadata(template, dataKey, text);
        objects[layerIndex] = layer;
        DictionaryPathAccessor.SetValue(layer, reader.GetTitle(), layerIndex);

        var encodedText = PsdRasterImage.EncodeStringLiteral(text, text.Contains(ResourceStrings2.GetString(-923309299)));
        // Frames the encoded text with the bytes FE FF in front and 00 0D at the end. For example,
        // 6 encoded bytes give a 10-byte array with the text at offsets 2 through 7.
        byte[] encodedLayerText = new byte[encodedText.Length + 4];
        encodedLayerText[0] = 0xFE;
        encodedLayerText[1] = 0xFF;
        encodedLayerText[encodedLayerText.Length - 2] = 0x00;
        encodedLayerText[encodedLayerText.Length - 1] = 0x0D;
        Array.Copy(encodedText, 0, encodedLayerText, 2, encodedText.Length);
        DictionaryPathAccessor.SetValue(layer, dataKey, encodedLayerText);

        var effect = string.Format(
            ResourceStrings2.GetString(-923784034),
            reader.LookupValue(TextProperty.FillColor),
            reader.GetTarget(), reader.GetKeywords());

        // Scales the channels from 0..255 to 0..1 and rounds them to 5 places, in A, R, G, B
        // order. A red value of 128 becomes 0.50196.
        var effectColor = new List<object>
        {
            Math.Round(color.A / 255.0, 5),
            Math.Round(color.R / 255.0, 5),
            Math.Round(color.G / 255.0, 5),
            Math.Round(color.B / 255.0, 5)
        };

        // Every entry gets the same font size, rounded to 9 places, and the same color list
        // instance.
        var effectList =
            DictionaryPathAccessor.GetList(layer, reader.GetProductName());
        for (var i = 0; i < effectList.Count; i++)
        {
            var item = DictionaryPathAccessor.GetDictionary(effectList[i], reader.GetFileName());
            DictionaryPathAccessor.SetValue(item, reader.LookupValue(TextProperty.FontSize),
                Math.Round(fontSize, 9));
            DictionaryPathAccessor.SetValue(item, effect, effectColor);
        }

        var encodedJson = DecodeJson(dataDict);
        SetPayloadText(encodedJson);
    }

    /// <summary>
    /// Returns the layer template text for the detected layout and sets the keys for the object
    /// list and each object's text field. These are the same key pairs that GetLayerNames tries.
    /// </summary>
    private static string GetLayerKeys(Dictionary<string, object> dataDict, out string objKey, out string dataKey)
    {
        switch (DetectLayerFormat(dataDict))
        {
            case PsdLayerFactory2.LayerFormat.Legacy:
                objKey = ResourceStrings2.GetString(-923784738);
                dataKey = ResourceStrings2.GetString(-923784908);
                return EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923784084));

            case PsdLayerFactory2.LayerFormat.Current:
                objKey = ResourceStrings2.GetString(-923784269);
                dataKey = ResourceStrings2.GetString(-923320000);
                return EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923784115));

            default:
                throw new PsdImageException(ResourceStrings2.GetString(-923784146));
        }
    }

    private static string GetTextTemplate(Dictionary<string, object> dataDict)
    {
        switch (DetectLayerFormat(dataDict))
        {
            case PsdLayerFactory2.LayerFormat.Legacy:
                return EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923784183));
            case PsdLayerFactory2.LayerFormat.Current:
                return EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923783691));
            default:
                throw new PsdImageException(ResourceStrings2.GetString(-923784146));
        }
    }

    /// <summary>
    /// Probes for the current-layout list first and the legacy list second. Any exception from a
    /// probe counts as the list being absent. If both probes fail, the method throws
    /// PsdImageException, so it only ever returns one of the two known formats.
    /// </summary>
    private static PsdLayerFactory2.LayerFormat DetectLayerFormat(Dictionary<string, object> dataDict)
    {
        try
        {
            DictionaryPathAccessor.GetList(dataDict, ResourceStrings2.GetString(-923784269));
            return PsdLayerFactory2.LayerFormat.Current;
        }
        catch
        {
            try
            {
                DictionaryPathAccessor.GetList(dataDict, ResourceStrings2.GetString(-923784738));
                return PsdLayerFactory2.LayerFormat.Legacy;
            }
            catch
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923783770));
            }
        }
    }
}
