/*
 * Converts planes of YCbCr samples into 8-bit RGB pixels, either as a width by height by 4 byte
 * array or as packed ARGB integers. The matrix weights are fixed once in the constructor through
 * SetCoefficients, so both conversion methods share them. The rest of the file holds a provider
 * that returns a new ObjectContextDataDefinition on each call and an image style that appends
 * descriptions of a list of values to a string. It also holds a six-field date and time value that
 * can be read from a 12-byte buffer and serialised by Json.NET, and a table of seven named blocks
 * written in a fixed order. Last comes a codec that reads and writes fill-rectangle records with
 * either compressed or floating-point coordinates.
 */
using Aspose.Drawing;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

using Newtonsoft.Json;
internal sealed class YCbCrConverter {
	private readonly byte chromaBitDepth;
	private readonly byte lumaBitDepth;
	private readonly int height;
	private readonly bool fullRange;
	private readonly bool monochrome;
	/// <summary>
	/// Sample planes are indexed [row, column]. The two chroma planes are read at positions divided
	/// by the subsampling factors, so they only need to cover the reduced grid.
	/// </summary>
	private readonly int[, ] cbPlane;
	private readonly int[, ] crPlane;
	private readonly int[, ] lumaPlane;
	private readonly byte verticalSubsampling, horizontalSubsampling;
	private readonly int width;
	/// <summary>
	/// The four conversion factors and kr, kb and kg are all set by SetCoefficients during
	/// construction and are not changed afterwards.
	/// </summary>
	private double cbToBlue;
	private double cbToGreen;
	private double crToGreen;
	private double crToRed;
	private double kb;
	private double kg;
	private double kr;
	public YCbCrConverter(byte horizontalSubsamplingFactor, byte verticalSubsamplingFactor, byte lumaBits, byte chromaBits, bool isFullRange, int[, ] luma, int[, ] cb, int[, ] cr, bool isMonochrome, int imageWidth, int imageHeight, int matrixCoefficients, int colourPrimaries) {
		horizontalSubsampling = horizontalSubsamplingFactor;
		verticalSubsampling = verticalSubsamplingFactor;
		lumaBitDepth = lumaBits;
		chromaBitDepth = chromaBits;
		fullRange = isFullRange;
		lumaPlane = luma;
		cbPlane = cb;
		crPlane = cr;
		monochrome = isMonochrome;
		width = imageWidth;
		height = imageHeight;
		SetCoefficients(matrixCoefficients, colourPrimaries);
	}

	/// <summary>
	/// The result is indexed [x, y, channel], unlike the [y, x] planes. Channel 0 is alpha and is
	/// always 255, then come red, green and blue.
	/// </summary>
	public byte[, , ] ConvertToBytes() {
		byte[, , ] result = new byte[width, height, 4];
		// With 8-bit chroma the offset is 128, and with 10-bit chroma it is 512, so that Cb and Cr
		// become signed values around zero.
		int chromaOffset = 1 << checked ( chromaBitDepth - 1 );
		// The luma black level scales with depth: 16 at 8 bits and 64 at 10 bits.
		int lumaOffset = 16 << checked ( lumaBitDepth - 8 );
		// With 8-bit luma, a limited-range value of 235 becomes 1.16438 × (235 − 16) = 255, which
		// stretches the limited range to the full 0–255 range.
		double lumaScale = 1.1643835616438356;
		double chromaScale = 1.1383928571428572;
		// This rescales any bit depth to an 8-bit scale. For example, at 10 bits the factor is 256
		// / 1024 = 0.25.
		double lumaNormalization = 256.0 / ( 1 << lumaBitDepth );
		double chromaNormalization = 256.0 / ( 1 << chromaBitDepth );
		for ( int y = 0; y < height; y++ ) {
			for ( int x = 0; x < width; x++ ) {
				double luma = lumaPlane[y, x];
				if ( !fullRange ) {
					luma = lumaScale * ( luma - lumaOffset );
				}
				double blue, green, red;
				if ( monochrome ) {
					blue = red = green = luma * lumaNormalization;
				}
				else {
					// A subsampling factor of 0 throws DivideByZeroException. With factor 2,
					// pixels (x = 2, y = 3) and (x = 3, y = 3) both read chroma entry [1, 1].
					double cb = checked ( cbPlane[y / verticalSubsampling, x / horizontalSubsampling] - chromaOffset );
					double cr = checked ( crPlane[y / verticalSubsampling, x / horizontalSubsampling] - chromaOffset );
					if ( !fullRange ) {
						cb = chromaScale * cb;
						cr = chromaScale * cr;
					}
					var rgb = ToRgb ( luma * lumaNormalization, cb * chromaNormalization, cr * chromaNormalization );
					red = rgb.Red;
					green = rgb.Green;
					blue = rgb.Blue;
				}
				// The cast to int truncates toward zero and sits inside checked, so a value beyond
				// the int range throws OverflowException instead of wrapping. Clamping then keeps
				// the byte cast in range.
				result[x, y, 1] = checked ( (byte) BitMath.Clamp ( 0, 255, (int) red ) );
				result[x, y, 2] = checked ( (byte) BitMath.Clamp ( 0, 255, (int) green ) );
				result[x, y, 3] = checked ( (byte) BitMath.Clamp ( 0, 255, (int) blue ) );
				result[x, y, 0] = 255;
			}
		}
		return result;
	}

	/// <summary>
	/// Writes rows × columns pixels, row by row, into pixels from index 0, using the caller's
	/// dimensions instead of the stored width and height. The array must hold at least columns ×
	/// rows entries.
	/// </summary>
	public void ConvertToArgb(int columns, int rows, int[] pixels) {
		int chromaOffset = 1 << checked ( ( chromaBitDepth & 255 ) - 1 );
		int lumaOffset = 16 << checked ( ( lumaBitDepth & 255 ) - 8 );
		double lumaScale = 1.1643835616438356;
		double chromaScale = 1.1383928571428572;
		double lumaNormalization = 256.0 / ( 1 << ( lumaBitDepth & 255 ) );
		double chromaNormalization = 256.0 / ( 1 << ( chromaBitDepth & 255 ) );
		int index = 0;
		for ( int y = 0; y < rows; y++ ) {
			for ( int x = 0; x < columns; x++ ) {
				double luma = lumaPlane[y, x];
				if ( !fullRange ) {
					luma = lumaScale * ( luma - lumaOffset );
				}
				double red, green, blue;
				if ( monochrome ) {
					red = green = blue = luma * lumaNormalization;
				}
				else {
					double cb = checked ( cbPlane[y / ( verticalSubsampling & 255 ), x / ( horizontalSubsampling & 255 )] - chromaOffset );
					double cr = checked ( crPlane[y / ( verticalSubsampling & 255 ), x / ( horizontalSubsampling & 255 )] - chromaOffset );
					if ( !fullRange ) {
						cb = chromaScale * cb;
						cr = chromaScale * cr;
					}
					var rgb = ToRgb ( luma * lumaNormalization, cb * chromaNormalization, cr * chromaNormalization );
					red = rgb.Red;
					green = rgb.Green;
					blue = rgb.Blue;
				}
				// Each channel is truncated, clamped to 0–255 and shifted into place. For example,
				// red 255, green 128 and blue 0 give 0xFFFF8000 once the opaque alpha byte is ORed
				// in.
				int redBits = BitMath.Clamp ( 0, 255, checked ( (int) red ) ) << 16;
				int greenBits = BitMath.Clamp ( 0, 255, checked ( (int) green ) ) << 8;
				int blueBits = BitMath.Clamp ( 0, 255, checked ( (int) blue ) );
				pixels[index++] = unchecked((int)0xFF000000) | redBits | greenBits | blueBits;
			}
		}
	}

	/// <summary>
	/// Applies the inverse matrix: red uses only Cr, blue uses only Cb, and green subtracts
	/// weighted parts of both.
	/// </summary>
	private RgbTriple ToRgb(double luma, double cb, double cr) {
		RgbTriple rgb = new RgbTriple();
		rgb.Red = luma + crToRed * cr;
		rgb.Green = luma - crToGreen * cr - cbToGreen * cb;
		rgb.Blue = luma + cbToBlue * cb;
		return rgb;
	}

	private void ToRgb(double luma, double cb, double cr, ref RgbTriple rgb) {
		rgb.Red = luma + crToRed * cr;
		rgb.Green = luma - crToGreen * cr - cbToGreen * cb;
		rgb.Blue = luma + cbToBlue * cb;
	}

	/// <summary>
	/// Chooses the red and blue weights kr and kb from the matrix code, and derives every other
	/// factor from those two. Codes that no case lists fall back to 0.299 and 0.114.
	/// </summary>
	private void SetCoefficients(int matrixCoefficients, int colourPrimaries) {
		switch (matrixCoefficients) {
		case 1:
			kr = 0.2126;
			kb = 0.0722;
			break;
		case 4:
			kr = 0.3;
			kb = 0.11;
			break;
		case 5:
		case 6:
			kr = 0.299;
			kb = 0.114;
			break;
		case 7:
			kr = 0.212;
			kb = 0.087;
			break;
		case 9:
		case 10:
			kr = 0.2627;
			kb = 0.0593;
			break;
		case 12:
		case 13:
			// For codes 12 and 13, the weights are computed from the chromaticities of the
			// primaries set. They keep the 0.299 and 0.114 defaults when the set is null, when the
			// determinant is not positive, or when the arithmetic throws.
			var primaries = ColourPrimaries.FromCode(colourPrimaries);
			kr = 0.299;
			kb = 0.114;
			try {
				if (primaries != null) {
					// Each z coordinate is 1 − x − y for its primary or for the white point.
					double redZ = 1 - (primaries.RedX + primaries.RedY);
					double greenZ = 1 - (primaries.GreenX + primaries.GreenY);
					double blueZ = 1 - (primaries.BlueX + primaries.BlueY);
					double whiteZ = 1 - (primaries.WhiteX + primaries.WhiteY);
					// The white point's y value scales the determinant. A degenerate or reversed
					// set gives a value of zero or less, and then the defaults are kept.
					double determinant = primaries.WhiteY * (primaries.RedX * (primaries.GreenY * blueZ - primaries.BlueY * greenZ) + primaries.GreenX * (primaries.BlueY * redZ - primaries.RedY * blueZ) + primaries.BlueX * (primaries.RedY * greenZ - primaries.GreenY * redZ));
					if (determinant > double.Epsilon) {
						kr = primaries.RedY * (primaries.WhiteX * (primaries.GreenY * blueZ - primaries.BlueY * greenZ) + primaries.WhiteY * (primaries.BlueX * greenZ - primaries.GreenX * blueZ) + whiteZ * (primaries.GreenX * primaries.BlueY - primaries.BlueX * primaries.GreenY)) / determinant;
						kb = primaries.BlueY * (primaries.WhiteX * (primaries.RedY * greenZ - primaries.GreenY * redZ) + primaries.WhiteY * (primaries.GreenX * redZ - primaries.RedX * greenZ) + whiteZ * (primaries.RedX * primaries.GreenY - primaries.GreenX * primaries.RedY)) / determinant;
					}
				}
			}
			catch {
				kr = 0.299;
				kb = 0.114;
			}
			break;
		default:
			kr = 0.299;
			kb = 0.114;
			break;
		}
		// With kr = 0.299 and kb = 0.114 this gives kg = 0.587, crToRed = 1.402, crToGreen ≈
		// 0.7141, cbToGreen ≈ 0.3441 and cbToBlue = 1.772.
		kg = 1 - kr - kb;
		crToRed = 2 * (1 - kr);
		crToGreen = 2 * kr * (1 - kr) / kg;
		cbToGreen = 2 * kb * (1 - kb) / kg;
		cbToBlue = 2 * (1 - kb);
	}

	/// <summary>
	/// Holds the x and y chromaticity coordinates of the red, green and blue primaries and the
	/// white point. Instances come only from FromCode.
	/// </summary>
	internal sealed class ColourPrimaries {
		public readonly double GreenX, BlueX, WhiteX, RedX, GreenY, BlueY, WhiteY, RedY;
		/// <summary>
		/// The arguments come in the order green, blue, red, white, each as an x then y pair. The
		/// FromCode table relies on this order.
		/// </summary>
		private ColourPrimaries(double greenX, double greenY, double blueX, double blueY, double redX, double redY, double whiteX, double whiteY) {
			GreenX = greenX;
			GreenY = greenY;
			BlueX = blueX;
			BlueY = blueY;
			RedX = redX;
			RedY = redY;
			WhiteX = whiteX;
			WhiteY = whiteY;
		}

		/// <summary>
		/// Returns null for any code without an entry, and SetCoefficients then keeps its default
		/// weights. Codes 6 and 7 share one set.
		/// </summary>
		public static ColourPrimaries FromCode(int code) {
			switch (code) {
			case 1:	return new ColourPrimaries(0.3, 0.6, 0.15, 0.06, 0.64, 0.33, 0.3127, 0.329);
			case 4: return new ColourPrimaries(0.21, 0.71, 0.14, 0.08, 0.67, 0.33, 0.31, 0.316);
			case 5: return new ColourPrimaries(0.29, 0.6, 0.15, 0.06, 0.64, 0.33, 0.3127, 0.329);
			case 6:
			case 7: return new ColourPrimaries(0.31, 0.595, 0.155, 0.07, 0.63, 0.34, 0.3127, 0.329);
			case 8: return new ColourPrimaries(0.243, 0.692, 0.145, 0.049, 0.681, 0.319, 0.31, 0.316);
			case 9: return new ColourPrimaries(0.17, 0.797, 0.131, 0.046, 0.708, 0.292, 0.3127, 0.329);
			case 10: return new ColourPrimaries(0, 1, 0, 0, 1, 0, 0.333333, 0.33333);
			case 11: return new ColourPrimaries(0.265, 0.69, 0.15, 0.06, 0.68, 0.32, 0.314, 0.351);
			case 12: return new ColourPrimaries(0.265, 0.69, 0.15, 0.06, 0.68, 0.32, 0.3127, 0.329);
			case 22: return new ColourPrimaries(0.295, 0.605, 0.155, 0.077, 0.63, 0.34, 0.3127, 0.329);
			default: return null;
			}
		}
	}
	private struct RgbTriple {
		public double Red, Blue, Green;
	}
}


[Tag]
internal sealed class ObjectContextDataDefinitionProvider : IBuilderProvider {
	public EntityWithChildren GetBuilder() => new ObjectContextDataDefinition();
}

[Tag]
internal sealed class ModernCodec : ImageStyle {
	/// <summary>
	/// Keyed by the position of a Direction within the value list. Each formatter returns one of
	/// two decoded strings depending on whether the direction is Forward.
	/// </summary>
	private static readonly Dictionary<int, DirectionFormatter> directionFormats = new Dictionary<int, DirectionFormatter> {
		{ 0, delegate(Direction direction) {
			if (direction == Direction.Forward)
				return StringDecoder.DecodeString(312958972);
			return StringDecoder.DecodeString(312958955);
		} },
		{ 1, delegate(Direction direction) {
			if (direction == Direction.Forward)
				return StringDecoder.DecodeString(312958878);
			return StringDecoder.DecodeString(312958860);
		} },
		{ 2, delegate(Direction direction) { return direction != Direction.Forward ? StringDecoder.DecodeString(312958895) : StringDecoder.DecodeString(312958883); } }
	};

	/// <summary>
	/// Non-Direction values go through DescribeValue. Each Direction uses the next formatter, so a
	/// fourth Direction finds no key. The resulting exception is swallowed and that value adds
	/// nothing.
	/// </summary>
	protected override string __n4d8873451d667dad6fd2e2ba(string text, List<object> values) {
		int index = 0;
		foreach (object value in values) {
			string description = null;
			try {
				description = value is Direction ? directionFormats[index++].Invoke((Direction) value) : DescribeValue(value);
			} catch (Exception) {
				// ignored
			}
			// Only non-empty descriptions are formatted and appended, so a value whose description
			// is null or failed leaves the text unchanged.
			if (!string.IsNullOrEmpty(description))
				text += string.Format(StringDecoder.DecodeString(312637455), description);
		}
		return text;
	}

	private delegate string DirectionFormatter(Direction direction);
}


[JsonObject(MemberSerialization.OptIn)]
internal sealed class PackedDateTime : ICloneable {
	/// <summary>
	/// These byte offsets define the 12-byte layout read by the byte-array constructor: six 16-bit
	/// fields, two bytes apart, in the order month, day, year, hour, minute, second.
	/// </summary>
	private readonly int monthOffset = 0;
	[JsonProperty]
	private ushort month;
	[JsonProperty]
	private ushort day;
	[JsonProperty]
	private ushort year;
	[JsonProperty]
	private ushort hour;
	[JsonProperty]
	private ushort minute;
	[JsonProperty]
	private ushort second;
	private readonly int dayOffset = 2;
	private readonly int yearOffset = 4;
	private readonly int hourOffset = 6;
	private readonly int minuteOffset = 8;
	private readonly int secondOffset = 10;
	[JsonConstructor]
	public PackedDateTime() {}
	public PackedDateTime(DateTime dateTime) {
		SetMonth((ushort) dateTime.Month);
		SetDay((ushort) dateTime.Day);
		SetYear((ushort) dateTime.Year);
		SetHour((ushort) dateTime.Hour);
		SetMinute((ushort) dateTime.Minute);
		SetSecond((ushort) dateTime.Second);
	}

	public PackedDateTime(ushort monthValue, ushort dayValue, ushort yearValue, ushort hourValue, ushort minuteValue, ushort secondValue) {
		SetMonth(monthValue);
		SetDay(dayValue);
		SetYear(yearValue);
		SetHour(hourValue);
		SetMinute(minuteValue);
		SetSecond(secondValue);
	}

	/// <summary>
	/// The buffer must be exactly 12 bytes long. Each field is read with BitConverter, so the
	/// machine's byte order applies.
	/// </summary>
	public PackedDateTime(byte[] data) {
		if (data == null)
			throw new ArgumentNullException(StringDecoder.DecodeString(312877102));
		if (data.Length != 12)
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312877093) + 12.ToString() + StringDecoder.DecodeString(312690100));
		SetMonth(BitConverter.ToUInt16(data, monthOffset));
		SetDay(BitConverter.ToUInt16(data, dayOffset));
		SetYear(BitConverter.ToUInt16(data, yearOffset));
		SetHour(BitConverter.ToUInt16(data, hourOffset));
		SetMinute(BitConverter.ToUInt16(data, minuteOffset));
		SetSecond(BitConverter.ToUInt16(data, secondOffset));
	}

	public ushort GetMonth() => month;
	public void SetMonth(ushort value) => month = value;
	public ushort GetDay() => day;
	public void SetDay(ushort value) => day = value;
	public ushort GetYear() => year;
	public void SetYear(ushort value) => year = value;
	public ushort GetHour() => hour;
	public void SetHour(ushort value) => hour = value;
	public ushort GetMinute() => minute;
	public void SetMinute(ushort value) => minute = value;
	public ushort GetSecond() => second;
	public void SetSecond(ushort value) => second = value;

	/// <summary>
	/// Two null references are equal, and a null is never equal to a non-null instance. Otherwise
	/// the six fields are compared.
	/// </summary>
	public static bool operator ==(PackedDateTime left, PackedDateTime right)
		=> (ReferenceEquals(left, null) && ReferenceEquals(right, null)) || (!ReferenceEquals(left, null) && !ReferenceEquals(right, null) && left.Equals(right));

	public static bool operator !=(PackedDateTime left, PackedDateTime right) => !(left == right);

	public override bool Equals(object other) => other is PackedDateTime ? Equals((PackedDateTime) other) : false;
	public bool Equals(PackedDateTime other) => month == other.month && day == other.day && year == other.year && hour == other.hour && minute == other.minute && second == other.second;

	/// <summary>
	/// Combines the fields with seed 391 and multiplier 23, in the order month, hour, day, minute,
	/// year, second. This order differs from the field order but hashes the same fields that Equals
	/// compares.
	/// </summary>
	public override int GetHashCode()
		=> (((((391 + month.GetHashCode()) * 23 + hour.GetHashCode()) * 23 + day.GetHashCode()) * 23 + minute.GetHashCode()) * 23 +
			year.GetHashCode()) * 23 + second.GetHashCode();

	public PackedDateTime Clone() => new PackedDateTime(month, day, year, hour, minute, second);
	object ICloneable.Clone() => Clone();

	public byte[] ToBytes() => BinaryPacker.PackToBytes(new object[] { month, day, year, hour, minute, second });

	/// <summary>
	/// All six fields being zero means no date and returns null. Any other combination goes to the
	/// DateTime constructor, which throws ArgumentOutOfRangeException for values such as month 0 or
	/// day 32.
	/// </summary>
	public DateTime? ToDateTime() => year == 0 && month == 0 && day == 0 && hour == 0 && minute == 0 && second == 0 ? null : (DateTime?)new DateTime(GetYear(), GetMonth(), GetDay(), GetHour(), GetMinute(), GetSecond());
}

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ColorTable : BinaryPayload {
	/// <summary>
	/// Its seven names fix both the keys of properties and the order used by WriteBody. The first
	/// four name integer blocks and the last three name flag blocks.
	/// </summary>
	[JsonProperty]
	private string[] propertiesOrder = [StringDecoder.DecodeString(312979443), StringDecoder.DecodeString(312979334), StringDecoder.DecodeString(312979357), StringDecoder.DecodeString(312979344), StringDecoder.DecodeString(312979364), StringDecoder.DecodeString(312979387), StringDecoder.DecodeString(312534049)];

	[JsonProperty]
	private Dictionary<string, KeyedStreamBlock> properties = new Dictionary<string, KeyedStreamBlock>(7);

	[JsonConstructor]
	public ColorTable() {
		InitializeProperties();

		SetFourthValue(127);
		SetFirstValue(1);
	}

	[SpecialName]
	public override int GetSecondCode() => (int)1130841444;

	[SpecialName]
	public override int GetFourthCode() => 6;

	public int GetFirstValue() => ((IntegerBlock) properties[StringDecoder.DecodeString(312979443)]).GetValue();

	public void SetFirstValue(int value) => ((IntegerBlock) properties[StringDecoder.DecodeString(312979443)]).SetValue(value);

	public int GetSecondValue() => ((IntegerBlock) properties[StringDecoder.DecodeString(312979334)]).GetValue();
	public void SetSecondValue(int value) => ((IntegerBlock) properties[StringDecoder.DecodeString(312979334)]).SetValue(value);

	public int GetThirdValue() => ((IntegerBlock) properties[StringDecoder.DecodeString(312979357)]).GetValue();

	public void SetThirdValue(int value) => ((IntegerBlock) properties[StringDecoder.DecodeString(312979357)]).SetValue(value);

	public int GetFourthValue() => ((IntegerBlock) properties[StringDecoder.DecodeString(312979344)]).GetValue();

	public void SetFourthValue(int value) => ((IntegerBlock) properties[StringDecoder.DecodeString(312979344)]).SetValue(value);

	public bool GetFirstFlag() => ((BoolRecord) properties[StringDecoder.DecodeString(312979364)]).GetFlag();
	public void SetFirstFlag(bool value) => ((BoolRecord) properties[StringDecoder.DecodeString(312979364)]).SetFlag(value);

	public bool GetSecondFlag() => ((BoolRecord) properties[StringDecoder.DecodeString(312979387)]).GetFlag();

	public void SetSecondFlag(bool value) => ((BoolRecord) properties[StringDecoder.DecodeString(312979387)]).SetFlag(value);

	public bool GetThirdFlag() => ((BoolRecord) properties[StringDecoder.DecodeString(312534049)]).GetFlag();

	public void SetThirdFlag(bool value) => ((BoolRecord) properties[StringDecoder.DecodeString(312534049)]).SetFlag(value);

	/// <summary>
	/// Starts from a fixed size of 22, adds each non-null block's GetAlignment, then passes the
	/// total through PaddingHelper.AlignTo4.
	/// </summary>
	[SpecialName]
	public override int GetThirdCode() {
		int size = 22;
		if (properties != null) {
			foreach (var value in properties.Values) {
				if (value != null) {
					size += value.GetAlignment();
				}
			}
		}
		size = PaddingHelper.AlignTo4(size);
		return size;
	}

	/// <summary>
	/// After the default header, it writes a big-endian 16, a swapped Unicode string and a class
	/// identifier, then the block count and the blocks. The position is recorded before these
	/// writes so that PadStream pads the body measured from that point.
	/// </summary>
	public override void WriteBody(StreamContainer stream, int flags) {
		WriteDefaultHeader(stream);
		long start = stream.Position;
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(16));
		PsdIoHelpers.WriteSwappedUnicodeString(stream, StringDecoder.DecodeString(312671224));
		ClassIdentifier classId = new ClassIdentifier(StringDecoder.DecodeString(312692139));
		classId.WriteTo(stream);
		// The count written comes from the dictionary. Entries are written in propertiesOrder, then
		// any entry added by SetProperty under another name.
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(properties.Count));
		foreach (string name in propertiesOrder) {
			properties[name].Load(stream);
		}
		foreach (var pair in properties) {
			if (Array.IndexOf(propertiesOrder, pair.Key) < 0) {
				pair.Value.Load(stream);
			}
		}
		PaddingHelper.PadStream(stream, start);
	}

	/// <summary>
	/// Stores the block under its key's class name. A name already in propertiesOrder replaces the
	/// default block, and the getters cast that block back to IntegerBlock or BoolRecord.
	/// </summary>
	internal void SetProperty(KeyedStreamBlock block) {
		properties[block.GetKeyName().GetClassName()] = block;
	}

	/// <summary>
	/// The first four names get IntegerBlock entries and names five to seven get BoolRecord
	/// entries. The getters and setters depend on this split.
	/// </summary>
	private void InitializeProperties() {
		int index;
		for (index = 0; index < 4; index++) {
			string name = propertiesOrder[index];
			properties.Add(name, new IntegerBlock(new ClassIdentifier(name)));
		}
		for (index = 4; index < 7; index++) {
			string name = propertiesOrder[index];
			properties.Add(name, new BoolRecord(new ClassIdentifier(name)));
		}
	}
}

internal sealed class FillRectsRecordCodec : EmfPlusRecordCodec {
	/// <summary>
	/// Replaces the incoming record with an EmfPlusFillRects built from it. The brush id and the
	/// rectangle count are read before the rectangles, whose format depends on the record's
	/// Compressed flag.
	/// </summary>
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context) {
		EmfPlusFillRects fillRects = new EmfPlusFillRects(record);
		fillRects.BrushId = reader.ReadInt32();
		int count = reader.ReadInt32();
		if (fillRects.Compressed) {
			fillRects.RectData = RectangleSerializer.ReadRectangles(count, reader);
		} else {
			fillRects.RectData = RectangleFSerializer2.ReadRectangleFArray(count, reader);
		}
		record = fillRects;
		return true;
	}

	/// <summary>
	/// Writes fields in the same order ReadRecord reads them. The count is taken from
	/// RectData.Length, so it always matches the rectangles that follow.
	/// </summary>
	public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config) {
		EmfPlusFillRects fillRects = record as EmfPlusFillRects;
		writer.Write(fillRects.BrushId);
		writer.Write(fillRects.RectData.Length);
		if (fillRects.Compressed) {
			RectangleSerializer.WriteRectangles(fillRects.RectData, writer);
		} else {
			RectangleFSerializer2.WriteRectangleFArray(fillRects.RectData, writer);
		}
	}
}
