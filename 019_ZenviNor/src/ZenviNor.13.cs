/*
 * Turns packed image data into usable values. PsdRowDecoder adds each pixel's stored channel bytes
 * onto running sums that carry along a row and packs the results into 32-bit integers.
 * DictionaryPathAccessor parses a token stream into nested dictionaries and lists, which callers
 * then read, write, merge and copy by path, and it turns color entries into Color values. The
 * other classes hold fields behind getter and setter pairs, create raw-compressed pixel readers,
 * write a fixed-length record, and read and write a color as four bytes. Only the decoder carries
 * state between calls, and OnRowStart clears it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

#pragma warning disable 1591
/// <summary>
/// Each pixel's channel bytes are differences from the previous pixel in the same row, and each
/// call adds them onto running sums. The order of calls along a row therefore matters, and the sums
/// must be cleared between rows.
/// </summary>
internal sealed class PsdRowDecoder : RawPixelDecoder
{
	/// <summary>
    /// Initializes a new instance of the <see cref="PsdRowDecoder" />
    /// class.
    /// </summary>
    public PsdRowDecoder (System.IO.MemoryStream stream, int width, int height, int bitsPerChannel, ZenviNor.Rectangle bounds) : base (stream, width, height, bitsPerChannel, bounds)
	{
	    // The stream is only tested for null here. A non-null stream selects the four-byte layout;
	    // null selects the five-byte layout with an extra divisor channel.
	    this.sourceStream = stream;
	}

	/// <summary>
	/// Destination must be an int array. Count values are written starting at index, and index is
	/// left just past them. Each pixel advances offset by bytesPerPixel, but only the first four or
	/// five of those bytes are read.
	/// </summary>
	protected override void WritePixels (object destination, ref int index, IList<byte> data, int offset, int line, int count)
	{
	    var pixels = (int[]) destination;

		int i;
	    int j;
	    int channel3, channel4, channel0, channel1, channel2;
	
		// Starting from the sums left by the previous call or skipped segment lets a row split
		// across several calls decode as one continuous run.
		channel0 = this.sum0;
	
		channel1 = this.sum1;
	
		channel2 = this.sum2;
	
		channel3 = this.sum3;
	    if (this.sourceStream != null )
	    {
			for (i = 0; i < count; i++) 
			{
				// The byte cast wraps the sum modulo 256. For example, a running value of 250 plus
				// a stored 10 gives 260, which becomes 4.
				channel0 = (byte)(data[offset] + channel0);
				channel1 = (byte)(data[offset + 1] + channel1);
				channel2 = (byte)(data[offset + 2] + channel2);
				channel3 = (byte)(data[offset + 3] + channel3);

				// Channel0 goes in the top byte and channel3 in the low byte. A top byte of 128 or
				// more makes the int negative, but the bit pattern is unchanged.
				var value = (channel0 << 24) + (channel1 << 16) + (channel2 << 8) + channel3;
				pixels[index++] = value;
				offset += this.bytesPerPixel;
			}
		}
		else 
		{
			// The fifth byte keeps its own running sum and serves both as the divisor below and as
			// the top byte of the result.
			channel4 = this.sum4;
			for (j = 0; j < count; j++)
			{
				channel0 = (byte)(data[offset] + channel0);
				channel1 = (byte)(data[offset + 1] + channel1);
				channel2 = (byte)(data[offset + 2] + channel2);
				channel3 = (byte)(data[offset + 3] + channel3);
				channel4 = (byte)(data[offset + 4] + channel4);
				// A zero fifth channel yields an all-zero pixel, which also keeps the divisions
				// below from dividing by zero.
				if (channel4 == 0)
				{
					pixels[index++] = 0;
				}
				else
				{
					// Each color is the inverted channel times the inverted channel3, divided by
					// channel4 and capped at 255. For example, channel0 55, channel3 155 and
					// channel4 128 give 200 * 100 / 128 = 156 by integer division.
					var tmp = (255 - channel0) * (255 - channel3) / channel4;
					if (tmp > 255) tmp = 255;

					var r1 = tmp;

					tmp = (255 - channel1) * (255 - channel3) / channel4;
					if (tmp > 255) tmp = 255;
					var g2 = tmp;

					tmp = (255 - channel2) * (255 - channel3) / channel4;
					if (tmp > 255) tmp = 255;
					var b2 = tmp;

					var value = (channel4 << 24) + (r1 << 16) + (g2 << 8) + b2;
					pixels[index++] = value;
				}
				offset += this.bytesPerPixel;
			}
			// Sum4 is stored only in this branch; in the four-byte layout it keeps whatever
			// OnRowStart or an earlier call left.
			this.sum4 = (byte)channel4;
		}


		// These are saved so the next call in this row continues from the last decoded pixel.
		this.sum0 = (byte)channel0;
		this.sum1 = (byte)channel1;
		this.sum2 = (byte)channel2;
		this.sum3 = (byte)channel3;
	}

	/// <summary>
	/// Advances the running sums over pixels that are not written, so later pixels in the row still
	/// decode correctly; like WritePixels, it reads a fifth byte per pixel only without a source stream.
	/// </summary>
	protected override void OnSegmentWrite (IList<byte> data, int offset, int line, int count)
	{
		// This reads the same byte positions and steps by bytesPerPixel exactly as WritePixels
		// does. Any difference in layout between the two would shift every later pixel in the row.
		int i;
	    int alpha, red, green, blue, alphaTotal; 

		alpha = this.sum0;
	    red = this.sum1;
	    green = this.sum2;
	    blue = this.sum3;
	    alphaTotal = this.sum4;

		for (i = 0; i < count; i++) 
		{
			alpha = (byte)(data[offset] + alpha);
			red = (byte)(data[offset + 1] + red);
			green = (byte)(data[offset + 2] + green);
			blue = (byte)(data[offset + 3] + blue);
			alphaTotal = this.sourceStream != null ? alphaTotal : (byte)(data[offset + 4] + alphaTotal);
			offset += this.bytesPerPixel;
		}

		this.sum0 = (byte)alpha;
		this.sum1 = (byte)red;
		this.sum2 = (byte)green;
		this.sum3 = (byte)blue;
		this.sum4 = (byte)alphaTotal;
	}
    /// <summary>
    /// Clearing all five sums makes each row's first pixel decode from zero rather than from the
    /// previous row's last pixel.
    /// </summary>
    protected override void OnRowStart ()
    {
		this.sum3 = 0;
	    this.sum0 = 0;
	    this.sum1 = 0;
	    this.sum2 = 0;
	    this.sum4 = 0;
    }
	/// <summary>
	/// Running per-channel values, kept between 0 and 255 by the byte casts in the decoding loops.
	/// </summary>
	private byte sum0;
	private byte sum1;
	private byte sum2;
	private byte sum3;

	private byte sum4;
	private System.IO.MemoryStream sourceStream;
}
/// <summary>
/// Holds an int and a bool. The object-typed accessors box on read and cast on write, so a value of
/// another type throws InvalidCastException and null throws NullReferenceException.
/// </summary>
internal sealed class ValueSlot : ComponentBase2
{
	public int GetIntValue ()
	{
		return this.intValue;
	}
    public void SetIntValue (int value)
    {
		this.intValue = value;
    }
	public bool GetFlagValue ()
	{
		return this.flagValue;
	}
    public void SetFlagValue (bool value)
    {
		this.flagValue = value;
    }
    private object GetIntValueObject ()
    {
		return this.GetIntValue();
    }
    private void SetIntValueObject (object value)
    {
		this.SetIntValue((int) value);
    }
    private object GetFlagValueObject ()
    {
		return this.GetFlagValue();
    }
    private void SetFlagValueObject (object value)
    {
		this.SetFlagValue((bool) value);
    }
	private int intValue;
	private bool flagValue;
}
/// <summary>
/// Holds three strings, a byte array and an int. Setters store references as given, so the payload
/// array stays shared with the caller. The object-typed setters accept null for the reference-typed
/// fields but throw for rank, and a mismatched type throws InvalidCastException.
/// </summary>
internal sealed class RecordInfo : ComponentBase2
{
	public string GetLabel ()
	{
		return this.label;
	}
    public void SetLabel (string value)
    {
		this.label = value;
    }
	public byte[] GetPayload ()
	{
		return this.payload;
	}
    public void SetPayload (byte[] value)
    {
		this.payload = value;
    }
	public string GetSignature ()
	{
		return this.signature;
	}
    public void SetSignature (string value)
    {
		this.signature = value;
    }
	public string GetCaption ()
	{
		return this.caption;
	}
    public void SetCaption (string value)
    {
		this.caption = value;
    }
	public int GetRank ()
	{
		return this.rank;
	}
    public void SetRank (int value)
    {
		this.rank = value;
    }
    private object GetLabelObject ()
    {
		return this.GetLabel();
    }
    private void SetLabelObject (object value)
    {
		this.SetLabel((string) value);
    }
    private object GetPayloadObject ()
    {
		return this.GetPayload();
    }
    private void SetPayloadObject (object value)
    {
		this.SetPayload((byte[]) value);
    }
    private object GetSignatureObject ()
    {
		return this.GetSignature();
    }
    private void SetSignatureObject (object value)
    {
		this.SetSignature((string) value);
    }
    private object GetCaptionObject ()
    {
		return this.GetCaption();
    }
    private void SetCaptionObject (object value)
    {
		this.SetCaption((string) value);
    }
    private object GetRankObject ()
    {
		return this.GetRank();
    }
    private void SetRankObject (object value)
    {
		this.SetRank((int) value);
    }
	private string label;
	private byte[] payload;
	private string signature;
	private string caption;
	private int rank;
}
/// <summary>
/// Slots 0, 1 and 2 of the underlying buffer are read and written straight through ReadShortAt and
/// WriteShortAt, with nothing cached here.
/// </summary>
[StringValue]
internal sealed class ShortSlots : SampleBuffer2
{
	public short GetShortAt0 ()
	{
		return this.ReadShortAt(0);
	}
    public void SetShortAt0 (short value)
    {
		this.WriteShortAt(0, value);
    }
	public short GetShortAt1 ()
	{
		return this.ReadShortAt(1);
	}
    public void SetShortAt1 (short value)
    {
		this.WriteShortAt(1, value);
    }
	public short GetShortAt2 ()
	{
		return this.ReadShortAt(2);
	}
    public void SetShortAt2 (short value)
    {
		this.WriteShortAt(2, value);
    }
 }
/// <summary>
/// The static members walk a tree built from Dictionary&lt;string, object&gt;, List&lt;object&gt;,
/// byte arrays and scalars. The instance members build such a tree by parsing tokens from the
/// reader given to the constructor.
/// </summary>
[StringValue]
internal sealed class DictionaryPathAccessor
{
	/// <summary>
    /// Initializes a new instance of the <see cref="DictionaryPathAccessor" />
    /// class.
    /// </summary>
    public DictionaryPathAccessor (ByteReader2 reader)
	{
	    this.reader = reader;
	}

	public static Dictionary<string, object> GetDictionary (object root, string path)
	{
		return (Dictionary<string, object>) ResolvePath(root, path);
	}
	public static List<object> GetList (object root, string path)
	{
	    return (List<object>) ResolvePath(root, path);
	}
	public static byte[] GetBytes (object root, string path)
	{
		return (byte[]) ResolvePath(root, path);
	}
	public static string GetString3 (object root, string path)
	{
		return (string) ResolvePath(root, path);
	}
	public static Color GetColor (object root, string path)
	{
	    // /Values is preferred over /Color when both are present. Either way /ColorSpace must
	    // exist and hold a boxed int, or the lookup or the cast throws.
	    var dictionary = GetDictionary(root, path);
	    var colorSpace = -1;
	    var values = null as List<object>;
	    if (dictionary.ContainsKey("/Values"))
		{
		    colorSpace = (int) dictionary["/ColorSpace"];
		    values = dictionary["/Values"] as List<object>;
		}
		else if (dictionary.ContainsKey("/Color"))
		{
		    colorSpace = (int) dictionary["/ColorSpace"];
		    values = dictionary["/Color"] as List<object>;
		}

	    var color = GetColor(colorSpace, values);
	    return color;
	}
	public static Color GetColor (int colorSpace, List<object> values)
	{
	    
		// Each entry is converted to double in place, so the list stored in the parsed tree is
		// changed as well.
		for(var c = 0; c < values.Count; c++)
		{
			values[c] = PdfValueEncoder.ToDouble(values[c]);
		}

		// Every space stores alpha first, scaled from the 0 to 1 range into 0 to 255 with
		// Math.Round, which rounds halves to even: 0.5 becomes 127.5 and then 128. In this space
		// the single gray value fills red, green and blue.
		if (colorSpace == 0)
		{
			int alpha = (int) Math.Round((double) values[0] * 255);
			int gray = (int) Math.Round((double) values[1] * 255);
			var color = Color.FromArgb(alpha, gray, gray, gray);
			return color;
		}
		if (colorSpace == 1)
		{
			int alpha = (int) Math.Round((double) values[0] * 255);
			int red = (int) Math.Round((double) values[1] * 255);
			int green = (int) Math.Round((double) values[2] * 255);
			int blue = (int) Math.Round((double) values[3] * 255);
			var color = Color.FromArgb(alpha, red, green, blue);
			return color;
		}
		if (colorSpace == 2)  // CMYK	
		{
			int alpha = (int) Math.Round((double) values[0] * 255);
			byte cyan = (byte) Math.Round((double) values[1] * 255);
			byte magenta = (byte) Math.Round((double) values[2] * 255);
			byte yellow = (byte) Math.Round((double) values[3] * 255);
			byte black = (byte) Math.Round((double) values[4] * 255);
			byte r1, g2, b2;
			ColorConverter2.CmykBytesToRgb(cyan, magenta, yellow, black, out r1, out g2, out b2);
			return Color.FromArgb(alpha, r1, g2, b2);
		}

		if (colorSpace == 3) // Lab
		{
			int alpha = (int) Math.Round((double) values[0] * 255);

			// Unlike the other spaces, the Lab components are passed on without scaling by 255.
			double l = (double) values[1];//0 - 100
			double f = (double) values[2]; //-128 - 127
			double g = (double) values[3]; // -128 -127

			// convert from lab to PELVILIA
			double x,y,z;
			ColorConverter2.LabToPelvilia(l, f, g, out x, out y, out z, WhitePointIlluminant.D65);
			byte r1, g2, b2;
			ColorConverter2.PelviliaToRgb(x, y, z, out r1, out g2, out b2, WhitePointIlluminant.D65);

			return Color.FromArgb(alpha, r1, g2, b2);
		}

	    // Only codes 0 to 3 are handled; any other code is rejected.
	    throw new PsdImageException("ColorSpace not supported");
	}
	public static object ResolvePath (object root, string path)
	{
	    // An empty or null path ends the walk and yields the current node; every recursive step
	    // finishes this way.
	    if (string.IsNullOrEmpty(path))
		{
		    return root;
		}
		
		Match match = null;
		// The key pattern is tried before the index pattern, so a segment both could match is read
		// as a dictionary key. Substring(match.Length) drops that many characters from the front,
		// which relies on the match starting at the beginning of the path.
		match = KeyPattern.Match(path);
		if (match?.Success == true)
		{
		    var key = match.Groups["Key"].Value;
		    // A missing key throws KeyNotFoundException, and a node that is not a dictionary
		    // throws InvalidCastException.
		    var keyResult = ResolvePath(((Dictionary<string, object>) root)[key], path.Substring(match.Length));
		    return keyResult;
		}
		
		match = IndexPattern.Match(path);
		if (match != null)
		{
		    if (match.Success)
		    {
		        var index = int.Parse(match.Groups["Index"].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
		        // An out-of-range index throws ArgumentOutOfRangeException from the list indexer.
		        var indexResult = ResolvePath(((List<object>) root)[index], path.Substring(match.Length));
		        return indexResult;
		    }
		}
		
		// /Raw is honoured only as the last remaining segment; it turns a byte array into a string
		// according to its byte-order mark.
		if (path.Equals("/Raw"))
		{
			return DecodeString(((byte[]) root));
		}
		 
		throw new Exception("invalid path: " + path);
	}
	public static T GetValue<T> (object root, string path)
	{
		return (T) ResolvePath(root, path);
	}
	/// <summary>
	/// Walks the path like ResolvePath but stops one segment early and assigns into that container.
	/// A trailing /Raw counts as the end, so the value is stored as given and not encoded back to
	/// bytes.
	/// </summary>
	public static void SetValue (object root, string path, object value)
	{
	    Match match = KeyPattern.Match(path);
	    if (match?.Success == true)
	    {
	        object key = match.Groups["Key"].Value;
	        string rest = path.Substring(match.Length);
	        // Assigning through the dictionary indexer adds a missing key or replaces an existing
	        // one.
	        if (string.IsNullOrEmpty(rest) || rest.Equals("/Raw"))
	        {
	            ((Dictionary<string, object>) root)[(string) key] = value;
	        }
	        else
	        {
	            SetValue(((Dictionary<string, object>) root)[(string) key], rest, value);
	        }
	    }
	    else
	    {
	        match = IndexPattern.Match(path);
	        if (match?.Success == true)
	        {
	            int index = int.Parse(match.Groups["Index"].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
	            string rest = path.Substring(match.Length);
	            // List assignment can only replace an existing element; an index equal to Count or
	            // beyond throws instead of appending.
	            if (string.IsNullOrEmpty(rest) || rest.Equals("/Raw"))
	            {
	                ((List<object>) root)[index] = value;
	            }
	            else
	            {
	                SetValue(((List<object>) root)[index], rest, value);
	            }
	        }
	        else
	        {
	            throw new Exception("invalid path: " + path);
	        }
	    }
	}

	/// <summary>
	/// Dictionaries present on both sides at the same key are merged recursively; any other source
	/// value, lists included, replaces the target's entry. For example, target {A:{x:1,y:2}} with
	/// source {A:{y:3},B:4} gives {A:{x:1,y:3},B:4}. The result starts from a deep copy of target,
	/// so neither input's dictionaries or lists are changed.
	/// </summary>
	public static Dictionary<string, object> MergeDictionaries (object target, object source)
	{
	    var result = (Dictionary<string, object>) DeepCopy(target);
	    var sourceDictionary = (Dictionary<string, object>) source;
	    foreach (var i in sourceDictionary)
	    {
	        if (i.Value is Dictionary<string, object> && result.ContainsKey(i.Key) && result[i.Key] is Dictionary<string, object>)
	        {
	            result[i.Key] = MergeDictionaries(result[i.Key], sourceDictionary[i.Key]);
	        }
	        else
	        {
	            result[i.Key] = DeepCopy(sourceDictionary[i.Key]);
	        }
	    }

	    return result;
	}
	/// <summary>
	/// Lists and dictionaries are rebuilt recursively. Scalars, NamedValue2 instances and byte
	/// arrays are returned as the same object, so a byte array in a copy is shared with the
	/// original. A null anywhere in the tree, or any other type, throws.
	/// </summary>
	public static object DeepCopy (object value)
	{
	    if (value is double || value is string || value is int || value is bool || value is NamedValue2)
	    {
	        return value;
	    }

	    if (value is byte[])
	    {
	        return (byte[]) value;
	    }
	    else if (value is List<object>)
	    {
	        var list = (List<object>) value;
	        var copy = new List<object>(list.Count);
	        foreach (var item in list)
	        {
	            copy.Add(DeepCopy(item));
	        }
	        return copy;
	    }
	    else if (value is Dictionary<string, object>)
	    {
	        var dictionary = (Dictionary<string, object>) value;
	        var copy = new Dictionary<string, object>(dictionary.Count);
	        foreach (var i in dictionary)
	        {
	            copy.Add(i.Key, DeepCopy(i.Value));
	        }

	        return copy;
	    }
	    else
	    {
	        throw new Exception("unknown type cloned: " + value);
	    }
	}

	/// <summary>
	/// Parses one complete value, recursing into nested lists and dictionaries. An end or key token
	/// met here is returned as a PsObject rather than rejected.
	/// </summary>
	public object ReadValue ()
	{
		return this.ParseValue();
	}
    protected PsObject ReadToken ()
    {
		return PsObject.Parse(this.reader);
    }
    protected PsObject ReadNonWhitespaceToken ()
    {
		var token = this.ReadToken();
		// Whitespace tokens are skipped so each parse step starts on a meaningful token.
		while(token.GetTokenType() == EncodingToken.Whitespace)
		{
			token = this.ReadToken();
		}
		
		return token;
    }
    protected object ParseValue ()
    {
        var token = this.ReadNonWhitespaceToken();
		 
		if (token.IsTrue())
		{
			return token.GetValue();
		}
		else if (token.GetTokenType() == EncodingToken.StartList)
		{
			return this.ParseList();
		}
		else if (token.GetTokenType() == EncodingToken.StartDict)
		{
			return this.ParseDictionary();
		}
		else if (token.GetTokenType() == EncodingToken.EndList || token.GetTokenType() == EncodingToken.EndDict)
		{
			// Terminators and map keys come back as the token itself, which ParseList and
			// ParseDictionary detect by type to close a container or to recognise a name value.
			return token;
		}
		else if (token.GetTokenType() == EncodingToken.MapKey)
		{
			return token;
		}
		
		throw new ParseException("Invalid token: " + token);
    }
    /// <summary>
    /// Collects values until ParseValue returns a PsObject. Only EndList closes the list, so an
    /// EndDict or a bare key inside a list throws. A list closed at once comes back empty.
    /// </summary>
    protected List<object> ParseList ()
    {
		var list = new List<object>();
		while(true)
		{
		    var value = this.ParseValue();
		    if (value is PsObject)
		    {
		        if (((PsObject) value).GetTokenType() != EncodingToken.EndList)
		        {
		            throw new ParseException("Invalid token: " + value + ResourceStrings2.GetString(-923782671));
		        }

		        return list;
		    }
		    else
		    {
		        list.Add(value);
		    }
		}
    }
    /// <summary>
    /// Each entry is a key token followed by one value. A value that is itself a key token is
    /// stored as a NamedValue2 holding its name. A repeated key makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    protected Dictionary<string, object> ParseDictionary ()
    {
	    var dictionary = new Dictionary<string, object>();

	    while(true)
		{
		    var key = this.ReadNonWhitespaceToken();
			if (key.GetTokenType() == EncodingToken.EndDict)
				return dictionary;
		    
			if (key.GetTokenType() != EncodingToken.MapKey)
		    {
		        throw new ParseException("Invalid token: " + key + ResourceStrings2.GetString(-923782718));
		    }

		    var value = this.ParseValue();
		    if (value is PsObject)  // check if it is key
		    {
		        if (((PsObject) value).GetTokenType() == EncodingToken.MapKey)
		        {
		            var name = ((PsObject) value).GetValue();
		            dictionary.Add((string)key.GetValue(), new NamedValue2((string) name));
                    continue;
                }
		    }

		    // An end token where a value belongs, such as a key directly followed by the closing
		    // token, is rejected here.
		    if (value is PsObject)
		    {
		        throw new ParseException("Invalid token: " + value + ResourceStrings2.GetString(-923782728));
		    }

		    dictionary.Add((string) key.GetValue(), value);
		}
    }

    /// <summary>
    /// FE FF selects big-endian UTF-16, and FF FE uses the encoding obtained for the name unicode;
    /// both skip the two marker bytes. Any other start throws, with the bytes shown as UTF-8 in the
    /// message. An array shorter than two bytes throws IndexOutOfRangeException.
    /// </summary>
    private static string DecodeString (byte[] bytes)
	{
		// dumb bom detection
		if (bytes[0] == 0xFE && bytes[1] == 0xFF)
			return System.Text.Encoding.BigEndianUnicode.GetString(bytes, 2, bytes.Length - 2);
		if (bytes[0] == 0xFF && bytes[1] == 0xFE)
			return EncodingHelper2.GetEncoding("unicode").GetString(bytes, 2, bytes.Length - 2);

		throw new Exception("invalid string format: " + EncodingHelper2.GetEncoding("utf8").GetString(bytes, 0, bytes.Length));
	}
	private ByteReader2 reader;
	/// <summary>
	/// Both patterns are built once per type from resource strings; ResolvePath and SetValue read
	/// their Key and Index named groups.
	/// </summary>
	private static readonly Regex IndexPattern = new Regex(ResourceStrings2.GetString(-923782961), RegexOptions.Compiled|RegexOptions.CultureInvariant);
	private static readonly Regex KeyPattern = new Regex(ResourceStrings2.GetString(-923783002), RegexOptions.Compiled|RegexOptions.CultureInvariant);
}
/// <summary>
/// Reports the raw compression type and builds a PixelStreamReader, passing every argument through
/// unchanged.
/// </summary>
[StringValue]
internal sealed class RawImageFactory : IDrawingLoader
{
	[SpecialName]
	public CompressionType3 __nf21d6f97a2c1bffe6f9af0d6 ()
	{
		return CompressionType3.Raw;
	}
    public IStreamedImage __n961d0898311be1efef0239a1 (ZenviNor.StreamContainer container, long position, PsdHeader header, IPixelWriter pixelWriter, ZenviNor.Sources.StreamSource firstSource, ZenviNor.Sources.StreamSource secondSource, EntityAppearance appearance)
    {
		return new PixelStreamReader(container, position, header, pixelWriter, firstSource, secondSource, appearance);
    }
}
/// <summary>
/// The reported body length is always 16 and the flags always 7, whatever the payload holds. The
/// write step emits the payload bytes as set.
/// </summary>
[StringValue]
internal sealed class DataBlock4 : BinaryRecord
{
	/// <summary>
    /// Initializes a new instance of the <see cref="DataBlock4" /> class.
    /// </summary>
    public DataBlock4 () : base()
	{
	    this.Level = 1061;
	}

	[SpecialName]
	public override int GetBodyLength ()
	{
		return 16;
	}
	public byte[] GetPayload ()
	{
		return this.payload;
	}
    public void SetPayload (byte[] value)
    {
		this.payload = value;
    }
    [SpecialName]
    public override int GetFlags ()
    {
		return 7;
    }
    protected override void __n73cb3aacec2c20472b9b6f77 (ZenviNor.StreamContainer container)
    {
		container.Write(this.GetPayload());
    }

	private byte[] payload;
}
/// <summary>
/// Holds image properties behind getter and setter pairs; only SetResolution alters its input.
/// </summary>
internal class ImageDescriptor : ContextBase
{
	public int GetResolution ()
	{
		return this.resolution;
	}
    public void SetResolution (int value)
    {
		// Zero becomes 12, while negative and other nonzero values are stored as given. A new
		// instance reads 0 until this setter runs.
		if (value != 0)
		{
			this.resolution = value; 
		} else {
			this.resolution = 12;
		}
    }
	public int GetWidth ()
	{
		return this.width;
	}
    public void SetWidth (int value)
    {
		this.width = value;
    }
	public int GetHeight ()
	{
		return this.height;
	}
    public void SetHeight (int value)
    {
		this.height = value;
    }
	public int GetChannelCount ()
	{
		return this.channelCount;
	}
    public void SetChannelCount (int value)
    {
		this.channelCount = value;
    }
	public ImageKind GetPalette ()
	{
		return this.palette;
	}
    public void SetPalette (ImageKind value)
    {
		this.palette = value;
    }
	public byte GetColorType ()
	{
		return this.colorType;
	}
    public void SetColorType (byte value)
    {
		this.colorType = value;
    }
	public byte GetBitDepth ()
	{
		return this.bitDepth;
	}
    public void SetBitDepth (byte value)
    {
		this.bitDepth = value;
    }
	public byte GetCompression ()
	{
		return this.compression;
	}
    public void SetCompression (byte value)
    {
		this.compression = value;
    }
	public FontCharset2 GetColormap ()
	{
		return this.colormap;
	}
    public void SetColormap (FontCharset2 value)
    {
		this.colormap = value;
    }
	public Compression3 GetTransform ()
	{
		return this.transform;
	}
    public void SetTransform (Compression3 value)
    {
		this.transform = value;
    }
	public MetadataSet2 GetMetadata ()
	{
		return this.metadata;
	}
    public void SetMetadata (MetadataSet2 value)
    {
		this.metadata = value;
    }
	public Interpolation GetTimestamp ()
	{
		return this.timestamp;
	}
    public void SetTimestamp (Interpolation value)
    {
		this.timestamp = value;
    }
	public NibblePair GetSource ()
	{
		return this.source;
	}
    public void SetSource (NibblePair value)
    {
		this.source = value;
    }
	public string GetSignature ()
	{
		return this.signature;
	}
    public void SetSignature (string value)
    {
		this.signature = value;
    }
	[SpecialName]
	internal override ShallowCopyable Clone ()
	{
		// The cast requires base.Clone to return an ImageDescriptor and throws
		// InvalidCastException otherwise.
		return (ImageDescriptor) base.Clone();
	}

	private int resolution;
	private int width;
	private int height;
	private int channelCount;
	private ImageKind palette;
	private byte colorType;
	private byte bitDepth;
	private byte compression;
	private FontCharset2 colormap;
	private Compression3 transform;
	private MetadataSet2 metadata;
	private Interpolation timestamp;
	private NibblePair source;

	private string signature;
}
/// <summary>
/// Reads and writes a color as four bytes: red, green, blue and a fourth byte.
/// </summary>
internal sealed class ColorIo
{
	public static int ReadArgbColor (System.IO.BinaryReader reader)
	{
		int c = reader.ReadByte();
		int d = reader.ReadByte();
		int e = reader.ReadByte();
		int f = reader.ReadByte();
		// The fourth byte is read only to consume it, and alpha is forced to 255. For example,
		// bytes 10, 20, 30 and 99 give 0xFF0A141E, which is a negative int.
		int g = (255 << 24) + (c << 16) + (d << 8) + e;

		return g;
	}

	public static void WriteRgbColor (System.IO.BinaryWriter writer, int color)
	{
		// Writes bits 16 to 23, 8 to 15 and 0 to 7 as red, green and blue, drops the top byte and
		// pads with zero. ReadArgbColor therefore reads the color back as opaque.
		writer.Write((byte) (color >> 16));
		writer.Write((byte) (color >> 8));
		writer.Write((byte) color);
		writer.Write((byte) 0);
	}
}
#pragma warning restore 1591
