/*
 * Edits text layers stored in a raw byte payload that is read as text in one fixed encoding. Each
 * edit loads the payload as a property list with fixed text added before and after it. The key set
 * and layout are chosen by which keys are present. The layer list and its matching entry list are
 * changed, then the result is serialized back. Byte-based saves drop two bytes from each end of
 * the serialized form. GetLayoutKind decides the layout by which list key can be read, trying the
 * VectorMask key first. ReadFields writes the signature and then the payload bytes.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Represents Psd Image Resource.
/// </summary>
[ConfigurationAttribute(FormatKind.Full)]
[LabelAttribute]
internal sealed class PsdLayerData : ImageHeaderBase
{
	[SerializedAttribute]
	private byte[] data;

	[DefaultConstructorAttribute]
	public PsdLayerData()
	{
	}

	public override int GetVersion()
	{
		return 1417180210;
	}

	public override int GetFlags()
	{
		// Reports the payload length, or 0 with no payload; a 120-byte payload gives 120.
		int length = 0;

		if (this.data != null)
		{
			length += this.data.Length;
		}

		return length;
	}

	public override int GetReserved()
	{
		return 5;
	}

	public byte[] GetPayload()
	{
		return this.data;
	}

	public void SetPayload(byte[] value)
	{
		this.data = value;
	}

	public override int GetSignature()
	{
		return 943868237;
	}

	internal string GetPayloadText()
	{
		// Needs a payload; the whole byte array is decoded.
		return EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetString(data, 0, data.Length);
	}

	internal void SetPayloadText(string value)
	{
		data = EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetBytes(value);
	}

	public string[] GetLayerNames()
	{
		PropertyListReader reader = new PropertyListReader(
			new ByteStreamReader(
				EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetBytes(StringTable.GetString(1522730566) + GetPayloadText() + StringTable.GetString(1522730568))));

		Dictionary<string, object> meta = (Dictionary<string, object>)reader.ReadValue();

		string property = string.Empty;
		List<object> items;
		// Any failure reading the first list key falls back to the second key. Each key has its
		// own property name, and the pairs match those in GetLayerTemplate.
		try
		{
			items = PropertyListReader.GetList(meta, StringTable.GetString(1522883951));
			property = StringTable.GetString(1522677724);
		}
		catch
		{
			items = PropertyListReader.GetList(meta, StringTable.GetString(1522730360));
			property = StringTable.GetString(1522730435);
		}

		List<string> names = new List<string>();
		foreach (object item in items)
		{
			// Names come back in list order, one for each item.
			string value = PrimitiveSerializer.DecodeText(PropertyListReader.GetBytes(item, property));
			names.Add(value);
		}

		return names.ToArray();
	}

	public int AddTextLayer(string layerName, RectangleF screenBounds)
	{
		Dictionary<string, object> meta = LoadDictionary();
		IColorNames keys = CreateLayerInfo(meta);

		string listKey;
		string textKey;
		// The new layer is built from the layout's template with the given name under the layout's
		// text key.
		Dictionary<string, object> newLayer = PsdLayerFactory2.CreateEntry(GetLayerTemplate(meta, out listKey, out textKey), textKey, layerName);

		List<object> layers = PropertyListReader.GetList(meta, listKey);
		layers.Add(newLayer);
		PropertyListReader.AssignPath(meta, listKey, layers);

		Dictionary<string, object> entry = PsdLayerFactory2.ParseEntry(GetEntryTemplate(meta));
		// The new entry gets the screen bounds at scale 1 and is appended to the GetName02 list.
		PsdLayerFactory2.TryWriteBounds(entry, screenBounds, keys, 1d);

		List<object> entries = PropertyListReader.GetList(meta, keys.GetName02());
		entries.Add(entry);
		PropertyListReader.AssignPath(meta, keys.GetName02(), entries);

		byte[] buffer = PrimitiveSerializer.SerializeToBytes(meta);
		// Two bytes are dropped from each end: 100 serialized bytes store bytes 2 to 97, 96 in
		// all.
		byte[] newData = new byte[buffer.Length - 4];
		Array.Copy(buffer, 2, newData, 0, newData.Length);

		data = newData;

		// Returns the new layer's index: a list that held 3 layers gives 3.
		return layers.Count - 1;
	}

	public override void ReadFields(StreamContainer stream, int resourceId)
	{
		// Writes the signature first, then the payload bytes exactly as stored.
		this.WriteSignature(stream);
		stream.Write(data);
	}

	internal static IColorNames CreateLayerInfo(Dictionary<string, object> meta)
	{
		// The first key present decides the key set. When neither key is present, the method
		// throws.
		if (meta.ContainsKey(StringTable.GetString(1522928618)))
		{
			return new ExportKeyNames();
		}

		if (meta.ContainsKey(StringTable.GetString(1522731648)))
		{
			return new KeywordProvider();
		}

		throw new PsdImageException(StringTable.GetString(1522730546));
	}

	internal void RemoveLayer(int index)
	{
		Dictionary<string, object> meta = this.LoadDictionary();
		IColorNames keys = CreateLayerInfo(meta);
		string listKey;
		string textKey;
		GetLayerTemplate(meta, out listKey, out textKey);
		List<object> layers = PropertyListReader.GetList(meta, listKey);
		// An out-of-range index throws here, before anything is serialized, so the payload stays
		// unchanged.
		layers.RemoveAt(index);
		PropertyListReader.AssignPath(meta, listKey, layers);

		// The layout entry at the same index, when there is one, is removed too.
		List<object> entries = PropertyListReader.GetList(meta, keys.GetName02());
		if (index < entries.Count)
		{
			entries.RemoveAt(index);
			PropertyListReader.AssignPath(meta, keys.GetName02(), entries);
		}

		byte[] buffer = PrimitiveSerializer.SerializeToBytes(meta);
		byte[] newData = new byte[buffer.Length - 4];
		Array.Copy(buffer, 2, newData, 0, newData.Length);

		this.data = newData;
	}

	internal Dictionary<string, object> LoadDictionary()
	{
		PropertyListReader reader = new PropertyListReader(
			new ByteStreamReader(
				EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetBytes(StringTable.GetString(1522730566) + GetPayloadText() + StringTable.GetString(1522730568))));

		return (Dictionary<string, object>)reader.ReadValue();
	}

	internal string SerializeToString(Dictionary<string, object> meta)
	{
		byte[] data = PrimitiveSerializer.SerializeToBytes(meta);
		string text = EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetString(data, 0, data.Length);
		// The string form drops two characters at each end; a 20-character text keeps 16.
		text = text.Substring(2, text.Length - 4);
		return text;
	}

	internal DualValueBinding ReadDescriptor()
	{
		// Builds the descriptor from the decoded style tree of this payload.
		return ObjectConverter.Deserialize(StyleSerializer.DecodeStyleTree(this));
	}

	internal void WriteDescriptor(DualValueBinding descriptor)
	{
		byte[] buffer = PrimitiveSerializer.SerializeToBytes(ObjectConverter.Serialize(descriptor));

		byte[] newData = new byte[buffer.Length - 4];
		// Uses the same two-bytes-each-end trim as the layer edits.
		System.Buffer.BlockCopy(buffer, 2, newData, 0, newData.Length);

		SetPayload(newData);
	}

	internal void SetLayerFill(int index, string text, double fontSize, Color newColor)
	{
		Dictionary<string, object> meta = this.LoadDictionary();
		IColorNames keys = CreateLayerInfo(meta);

		string listKey;
		string textKey;
		string template = GetLayerTemplate(meta, out listKey, out textKey);

		Dictionary<string, object> layer;
		// The layer at index is replaced by a fresh template entry, and index is stored in it
		// under GetName01. An out-of-range index throws.
		PropertyListReader.GetList(meta, listKey)[index] = layer = PsdLayerFactory2.CreateEntry(template, textKey, text);
		PropertyListReader.AssignPath(layer, keys.GetName01(), index);

		byte[] encoded = PsdTextLayerEditor.EscapePostScriptBytes(text, text.Contains(StringTable.GetString(1522870010)));
		// The stored text is the escaped bytes framed by two fixed lead bytes and two fixed trail
		// bytes. Ten encoded bytes become fourteen.
		byte[] newValue = new byte[encoded.Length + 4];
		newValue[0] = 254;
		newValue[1] = 255;

		newValue[newValue.Length - 2] = 0;
		newValue[newValue.Length - 1] = 13;

		Array.Copy(encoded, 0, newValue, 2, encoded.Length);
		PropertyListReader.AssignPath(layer, textKey, newValue);

		string colorPath = string.Format(StringTable.GetString(1522730526), keys.FormatValue(bde.FillColor), keys.GetName18(), keys.GetName19());
		// Colour channels are stored as fractions in A, R, G, B order, rounded to 5 places. R 128
		// becomes 128/255, which is 0.50196.
		List<object> newFillColor = new List<object>()
			                         {
				                         Math.Round(newColor.A / 255d, 5),
				                         Math.Round(newColor.R / 255d, 5),
				                         Math.Round(newColor.G / 255d, 5),
				                         Math.Round(newColor.B / 255d, 5)
			                         };

		List<object> runs = PropertyListReader.GetList(layer, keys.GetName07());

		// Every style run gets the same font size, rounded to 9 places, and the same fill colour.
		for (int i = 0; i < runs.Count; i++)
		{
			Dictionary<string, object> style = PropertyListReader.GetDictionary(runs[i], keys.GetName09());

			PropertyListReader.AssignPath(style, keys.FormatValue(bde.FontSize), Math.Round(fontSize, 9));
			PropertyListReader.AssignPath(style, colorPath, newFillColor);
		}

		// Saves through the text form, unlike the byte-trimming saves in the other edits.
		string newText = SerializeToString(meta);
		this.SetPayloadText(newText);
	}

	private static string GetLayerTemplate(Dictionary<string, object> meta, out string listKey, out string textKey)
	{
		// Returns the layout's template text along with its list and text keys. An unknown layout
		// throws.
		switch (GetLayoutKind(meta))
		{
			case PsdLayerFactory2.kvd.Path:
				listKey = StringTable.GetString(1522730360);
				textKey = StringTable.GetString(1522730435);
				return EmbeddedResources.ReadAllText(StringTable.GetString(1522730504));

			case PsdLayerFactory2.kvd.VectorMask:
				listKey = StringTable.GetString(1522883951);
				textKey = StringTable.GetString(1522677724);
				return EmbeddedResources.ReadAllText(StringTable.GetString(1522730729));

			default:
				throw new PsdImageException(StringTable.GetString(1522730702));
		}
	}

	private static string GetEntryTemplate(Dictionary<string, object> meta)
	{
		switch (GetLayoutKind(meta))
		{
			case PsdLayerFactory2.kvd.Path:
				return EmbeddedResources.ReadAllText(StringTable.GetString(1522730645));

			case PsdLayerFactory2.kvd.VectorMask:
				return EmbeddedResources.ReadAllText(StringTable.GetString(1522729329));

			default:
				throw new PsdImageException(StringTable.GetString(1522730702));
		}
	}

	/// <summary>
	/// Reading a list throws when its key is missing, so a successful read picks the layout.
	/// VectorMask wins when both keys are present, and neither key present throws.
	/// </summary>
	private static PsdLayerFactory2.kvd GetLayoutKind(Dictionary<string, object> meta)
	{
		try
		{
			PropertyListReader.GetList(meta, StringTable.GetString(1522883951));
			return PsdLayerFactory2.kvd.VectorMask;
		}
		catch
		{
			try
			{
				PropertyListReader.GetList(meta, StringTable.GetString(1522730360));
				return PsdLayerFactory2.kvd.Path;
			}
			catch
			{
				throw new PsdImageException(StringTable.GetString(1522729286));
			}
		}
	}
}
