/*
 * Holds several small internal types used by the signature and metadata code. TiffTag3 keeps one
 * TIFF directory entry. Its type and count decide its byte size, and that size decides whether the
 * value lives in a four-byte inline slot or in a separate extended array, so type and count must
 * be set before data. SlideSignatureHelper finds picture frames on a slide whose bounds match
 * stored signature meta info and removes them. PgpKeySet reads and writes four multiprecision
 * values in a fixed order, and BorderRadius2 models the CSS border-radius value either as a global
 * keyword or as four corner pairs, with serialization and value equality.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Signature.Domain;

internal sealed class TiffTag3
{
	/// <summary>
	/// Exactly four bytes once set, because SetData zero-pads shorter values to reach that length.
	/// </summary>
	private byte[] inlineData;

	/// <summary>
	/// Filled only when the total size exceeds four bytes; for inline tags SetExtendedData leaves
	/// it untouched.
	/// </summary>
	private byte[] extendedData;

	private TiffTagId tagId;

	private GalnoRas.Metadata.Formats.Image.TiffTagType tagType;

	/// <summary>
	/// Number of values of the tag type, not bytes; multiply by GetTypeSize to get the byte size.
	/// </summary>
	private uint count;

	public TiffTag3(TiffTagId id, GalnoRas.Metadata.Formats.Image.TiffTagType type)
	{
		SetTagId(id);
		SetTagType(type);
	}

	public TiffTagId GetTagId()
	{
		return tagId;
	}

	public void SetTagId(TiffTagId value)
	{
		tagId = value;
	}

	public GalnoRas.Metadata.Formats.Image.TiffTagType GetTagType()
	{
		return tagType;
	}

	public void SetTagType(GalnoRas.Metadata.Formats.Image.TiffTagType value)
	{
		tagType = value;
	}

	public uint GetCount()
	{
		return count;
	}

	public void SetCount(uint value)
	{
		count = value;
	}

	public byte[] GetInlineData()
	{
		return inlineData;
	}

	public void SetInlineData(byte[] value)
	{
		if (value == null || value.Length != 4)
		{
			throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException("4-byte array expected");
		}

		inlineData = value;
	}

	public uint GetTypeSize()
	{
		// Maps each listed type to its byte width; any other enum value falls through to the
		// exception below.
		switch (GetTagType())
		{
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Byte:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Ascii:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SByte:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Undefined:
				return 1;
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Short:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SShort:
				return 2;
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Long:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SLong:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Float:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SubIfd:
				return 4;
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Rational:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SRational:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Double:
				return 8;
		}

		throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException(
			"Unknown tag type: " + GetTagType().ToString());
	}

	public uint GetTotalSize()
	{
		// Example: a Short tag with count 3 gives 2 * 3 = 6 bytes. In an unchecked context the
		// uint product wraps if count is huge.
		return GetTypeSize() * GetCount();
	}

	public void SetTotalSize(uint size)
	{
		// Inverse of GetTotalSize: the byte size is divided by the type width and truncated, so 7
		// bytes on a Short tag gives count 3 and drops the odd byte.
		GalnoRas.Metadata.Formats.Image.TiffTagType type = GetTagType();
		switch (type)
		{
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Byte:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Ascii:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SByte:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Undefined:
				SetCount(size);
				return;
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Short:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SShort:
				SetCount(size / 2);
				return;
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Long:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SLong:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Float:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SubIfd:
				SetCount(size / 4);
				return;
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Rational:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.SRational:
			case GalnoRas.Metadata.Formats.Image.TiffTagType.Double:
				SetCount(size / 8);
				return;
		}

		throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException(
			"Unknown tag type: " + GetTagType().ToString());
	}

	public bool IsDataExternal()
	{
		// Four bytes is the inline slot size, so a Long with count 1 (4 bytes) stays inline while
		// count 2 (8 bytes) goes external.
		return GetTotalSize() > 4;
	}

	public bool IsBaselineTag()
	{
		// True when the id occurs in TiffTagUtils.OffsetTags; the id is boxed and matched through
		// Equals against each element.
		return Array.IndexOf(TiffTagUtils.OffsetTags, (object)GetTagId()) > -1;
	}

	public bool IsExtensionTag()
	{
		return Array.IndexOf(TiffTagUtils.IfdPointerTags, (object)GetTagId()) > -1;
	}

	public byte[] GetExtendedData()
	{
		return extendedData;
	}

	public void SetExtendedData(byte[] value)
	{
		// For inline tags only null or an empty array is accepted, and it is ignored rather than
		// clearing an earlier value.
		if (!IsDataExternal())
		{
			if (value != null && value.Length != 0)
			{
				throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException(
					"The tag hasn't data.");
			}

			return;
		}
		else if (value == null || value.Length <= 4)
		{
			throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException(
				"Expected array of length greater than 4");
		}

		// External tags need more than four bytes; the length is not compared with GetTotalSize,
		// so a longer array is kept and trimmed later by GetData.
		extendedData = value;
	}

	public byte[] GetData()
	{
		// The XOR passes only when extended data is present for external tags and absent for
		// inline ones; any mismatch, such as an external size with no extended array, throws.
		if (!(GetExtendedData() == null ^ IsDataExternal()))
		{
			throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException("Invalid tag data");
		}

		byte[] data = IsDataExternal() ? GetExtendedData() : GetInlineData();
		// Trims storage down to the declared size: a Byte tag with count 2 stored inline as four
		// bytes returns only its first two bytes.
		if (data.Length > GetTotalSize())
		{
			byte[] trimmed = new byte[GetTotalSize()];
			Array.Copy(data, trimmed, trimmed.Length);
			data = trimmed;
		}

		return data;
	}

	public void SetData(byte[] value)
	{
		// The route depends on the current type and count, so SetCount or SetTotalSize must run
		// first; changing them afterwards can make GetData throw.
		if (IsDataExternal())
		{
			SetExtendedData(value);
		}
		else
		{
			if (value == null || value.Length > 4)
			{
				throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException(
					"Expected array of length less or equal 4");
			}

			byte[] data = value;
			// Short inline values are zero-padded, e.g. {1, 2} becomes {1, 2, 0, 0}, so
			// SetInlineData's four-byte rule holds.
			if (data.Length < 4)
			{
				byte[] padded = new byte[4];
				Array.Copy(data, padded, data.Length);
				data = padded;
			}

			SetInlineData(data);
		}
	}

	public override string ToString()
	{
		// The total byte size follows a slash only when it differs from the count, e.g. a Short
		// with count 3 prints 3/6; one-byte types and count 0 print no suffix.
		return string.Format("{0} {1} {2}{3}", GetTagId(), GetTagType(), GetCount(), GetCount() != GetTotalSize() ? "/" + GetTotalSize() : "");
	}
}

internal sealed class PageTagCounter : ObservedNodeBase
{
	public int CountTags()
	{
		return Range().bhjb();
	}
}

internal static class SlideSignatureHelper
{
	internal static int RemoveSignatureFromSlide(Aspose.Slides.Presentation presentation,
		GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo info, PreviewProcessor processor)
	{
		int i = 0;

		// PageNumber is one-based, so page 1 reads Slides[0].
		Aspose.Slides.ISlide slide = presentation.Slides[info.PageNumber - 1];
		foreach (Aspose.Slides.IShape shape in slide.Shapes)
		{
			Aspose.Slides.PictureFrame pic = shape as Aspose.Slides.PictureFrame;
			// Only picture frames are tested, with a match tolerance of 1 percent passed on to
			// SignatureMatching.
			if (pic != null && IsSignatureAt(pic, info, 1))
			{
				slide.Shapes.Remove(pic);
				i++;
				// Stops at the first match, so each meta info removes at most one shape and the
				// method returns 0 or 1. Leaving the loop also ends enumeration of the collection
				// that was just changed.
				break;
			}
		}

		return i;
	}

	internal static int RemoveSignaturesOfType(Aspose.Slides.Presentation presentation, PreviewProcessor processor,
		SignatureType type)
	{
		int i = 0;

		// Each meta info of the requested type is handled on its own, so the sum counts removed
		// frames across all slides.
		foreach (GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo info in processor.GetMetaInfos())
		{
			if (info.SignatureType == type)
			{
				i += RemoveSignatureFromSlide(presentation, info, processor);
			}
		}

		return i;
	}

	internal static System.Drawing.Rectangle GetBounds(Aspose.Slides.PictureFrame picture)
	{
		System.Drawing.RectangleF r = picture.Frame.Rectangle;
		// The casts truncate toward zero, so a frame at 10.7, 20.2 sized 99.9 by 50.5 becomes 10,
		// 20, 99, 50.
		return new System.Drawing.Rectangle((int)r.Left, (int)r.Top, (int)r.Width, (int)r.Height);
	}

	internal static System.Drawing.Rectangle GetBounds(Aspose.Slides.IAutoShape autoShape)
	{
		System.Drawing.RectangleF r = autoShape.Frame.Rectangle;
		return new System.Drawing.Rectangle((int)r.Left, (int)r.Top, (int)r.Width, (int)r.Height);
	}

	internal static bool IsSignatureAt(Aspose.Slides.PictureFrame picture, BaseSignature signature, int percent)
	{
		System.Drawing.Rectangle rect = GetBounds(picture);
		// This overload matches against a signature object; the next matches against stored meta
		// info.
		return SignatureMatching.MatchSignatureBounds(signature, rect, percent);
	}

	internal static bool IsSignatureAt(Aspose.Slides.PictureFrame picture,
		GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo signatureMetaInfo, int percent)
	{
		System.Drawing.Rectangle rect = GetBounds(picture);
		return SignatureMatching.MatchMetaInfoBounds(signatureMetaInfo, rect, percent);
	}
}

[AttributeUsage(AttributeTargets.All)]
internal sealed class LabelAttribute9 : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string label;

	public LabelAttribute9(string text)
	{
		Label = text;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string Label
	{
		get { return label; }
		set { label = value; }
	}
}

/// <summary>
/// The enabled flag is fixed at construction; subclasses supply the three factory methods.
/// </summary>
internal abstract class SignatureProviderBase2
{
	private readonly bool enabled;

	protected SignatureProviderBase2(bool enabled)
	{
		this.enabled = enabled;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public abstract UrlBuilderBase CreateSigner();

	public abstract FormatterBase CreateVerifier();

	public abstract ProcessorBase CreateOptions();
}

internal sealed class PgpKeySet : BlockBase, ICaptioned
{
	private readonly MpiPacket firstKey;

	private readonly MpiPacket secondKey;

	private readonly MpiPacket thirdKey;

	private readonly MpiPacket fourthKey;

	public PgpKeySet(ByteReader reader)
	{
		// The four values are read in sequence from one reader, so this order must match the order
		// Encode writes them.
		firstKey = new MpiPacket(reader);
		secondKey = new MpiPacket(reader);
		thirdKey = new MpiPacket(reader);
		fourthKey = new MpiPacket(reader);
	}

	public PgpKeySet(BigNumber first, BigNumber second, BigNumber third, BigNumber fourth)
	{
		firstKey = new MpiPacket(first);
		secondKey = new MpiPacket(second);
		thirdKey = new MpiPacket(third);
		fourthKey = new MpiPacket(fourth);
	}

	public string GetCaption()
	{
		return "PGP";
	}

	public override byte[] Encode()
	{
		try
		{
			// Any exception from the base encoding becomes a null result, so callers of this
			// overload must check for null.
			return base.Encode();
		}
		catch (Exception)
		{
			return null;
		}
	}

	public override void Encode(ByteWriter writer)
	{
		BlockBase[] blocks = new BlockBase[4];
		blocks[0] = firstKey;
		blocks[1] = secondKey;
		blocks[2] = thirdKey;
		blocks[3] = fourthKey;
		// Hands the four blocks to the writer in the same first-to-fourth order the reading
		// constructor expects.
		writer.brrn(blocks);
	}

	public BigNumber GetThirdKey()
	{
		return thirdKey.GetValue();
	}

	public BigNumber GetFirstKey()
	{
		return firstKey.GetValue();
	}

	public BigNumber GetSecondKey()
	{
		return secondKey.GetValue();
	}

	public BigNumber GetFourthKey()
	{
		return fourthKey.GetValue();
	}
}

internal sealed class BorderRadius2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<BorderRadius2>
{
	public const string Name = "border-radius";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte globalKind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LengthPair topLeft;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LengthPair topRight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LengthPair bottomRight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LengthPair bottomLeft;

	public BorderRadius2()
	{
		globalKind = 0;
		// The default instance gives every corner LengthPair.altk and has no global keyword.
		LengthPair z = LengthPair.altk;
		topLeft = z;
		topRight = z;
		bottomRight = z;
		bottomLeft = z;
	}

	private BorderRadius2(byte kind)
	{
		// Used only for the keyword singletons below; the corners keep their default field values,
		// and the indexer refuses access to them.
		globalKind = kind;
	}

	public BorderRadius2(LengthPair topLeftValue, LengthPair topRightValue, LengthPair bottomRightValue, LengthPair bottomLeftValue)
	{
		globalKind = 0;
		topLeft = topLeftValue;
		topRight = topRightValue;
		bottomRight = bottomRightValue;
		bottomLeft = bottomLeftValue;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderRadius2 Inherit = new BorderRadius2(1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderRadius2 Initial = new BorderRadius2(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderRadius2 Unset = new BorderRadius2(3);

	public string PropertyName()
	{
		return Name;
	}

	public bool IsValid()
	{
		return false;
	}

	public CssValueKind ValueKind
	{
		get { return CssValueKind.Struct; }
	}

	public bool IsZero
	{
		get
		{
			// A keyword instance is never zero, because the first test requires globalKind 0.
			return globalKind == 0 && topLeft.IsZero() && topRight.IsZero() && bottomRight.IsZero() && bottomLeft.IsZero();
		}
	}

	public bool HasGlobalValue
	{
		get { return globalKind > 0; }
	}

	public bool HasUniformCorners()
	{
		if (IsZero)
		{
			return true;
		}

		// A zero radius counts as uniform without comparing corners; otherwise Validator.AllEqual
		// must find all four corners equal.
		return Validator.AllEqual(new LengthPair[] { topLeft, topRight, bottomRight, bottomLeft });
	}

	[System.Runtime.CompilerServices.IndexerName("Corners")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public LengthPair this[GalnoRas.Editor.HtmlCss.Css.DataTypes.Corner corner]
	{
		get
		{
			// Keyword instances carry no usable corners, so both get and set throw for them.
			if (HasGlobalValue)
			{
				throw new System.InvalidOperationException("This border-radius instance has global value");
			}

			switch (corner)
			{
				case GalnoRas.Editor.HtmlCss.Css.DataTypes.Corner.TopLeft:
					return topLeft;
				case GalnoRas.Editor.HtmlCss.Css.DataTypes.Corner.TopRight:
					return topRight;
				case GalnoRas.Editor.HtmlCss.Css.DataTypes.Corner.BottomRight:
					return bottomRight;
				case GalnoRas.Editor.HtmlCss.Css.DataTypes.Corner.BottomLeft:
					return bottomLeft;
			}

			throw new System.InvalidOperationException(string.Format("Internal eror - Unknown value '{0}' ({1}) of 'Corner' enum", corner, (int)corner));
		}
		set
		{
			if (HasGlobalValue)
			{
				throw new System.InvalidOperationException("This border-radius instance has global value");
			}

			switch (corner)
			{
				case GalnoRas.Editor.HtmlCss.Css.DataTypes.Corner.TopLeft:
					topLeft = value;
					break;
				case GalnoRas.Editor.HtmlCss.Css.DataTypes.Corner.TopRight:
					topRight = value;
					break;
				case GalnoRas.Editor.HtmlCss.Css.DataTypes.Corner.BottomRight:
					bottomRight = value;
					break;
				case GalnoRas.Editor.HtmlCss.Css.DataTypes.Corner.BottomLeft:
					bottomLeft = value;
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Internal eror - Unknown value '{0}' ({1}) of 'Corner' enum", corner, (int)corner));
			}
		}
	}

	public string WriteString
	{
		get
		{
			// Order matters: zero is checked first, then keywords, then uniform corners, so
			// keyword instances never reach corner serialization.
			if (IsZero)
			{
				return "0";
			}

			if (HasGlobalValue)
			{
				switch (globalKind)
				{
					case 1:
						return "inherit";
					case 2:
						return "initial";
					case 3:
						return "unset";
				}
			}

			if (HasUniformCorners())
			{
				// Uniform corners collapse to the single serialized top-left pair.
				return topLeft.Serialize();
			}

			// Otherwise the four horizontal radii are written, then a slash and the four vertical
			// radii, each group in top-left, top-right, bottom-right, bottom-left order.
			return string.Format("{0} {1} {2} {3} / {4} {5} {6} {7}",
				topLeft.GetHorizontal().SerializeDefault(), topRight.GetHorizontal().SerializeDefault(),
				bottomRight.GetHorizontal().SerializeDefault(), bottomLeft.GetHorizontal().SerializeDefault(),
				topLeft.GetVertical().SerializeDefault(), topRight.GetVertical().SerializeDefault(),
				bottomRight.GetVertical().SerializeDefault(), bottomLeft.GetVertical().SerializeDefault());
		}
	}

	public string ToCssString(IStringAttributes formatting)
	{
		return HtmlSerializer.FormatCssDeclaration(Name, WriteString, formatting);
	}

	public void WriteCss(IStringAttributes formatting, System.IO.TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, WriteString, formatting, writer);
	}

	private static bool IsSameValue(BorderRadius2 x, BorderRadius2 y)
	{
		if ((object)x == (object)y)
		{
			return true;
		}

		if ((object)y == null)
		{
			return false;
		}

		if ((object)x == null)
		{
			return false;
		}

		if (x.globalKind != y.globalKind)
		{
			return false;
		}

		// Kinds are equal at this point, so two instances with the same keyword are equal without
		// comparing corners.
		if (x.globalKind == y.globalKind && x.globalKind > 0)
		{
			return true;
		}

		return x.topLeft.Equals(y.topLeft) && x.topRight.Equals(y.topRight) && x.bottomRight.Equals(y.bottomRight) && x.bottomLeft.Equals(y.bottomLeft);
	}

	public bool Equals(BorderRadius2 other)
	{
		return IsSameValue(this, other);
	}

	bool System.IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Goes through the object overload, so any IValueItem that is not a BorderRadius2 compares
		// unequal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		else if (obj is BorderRadius2)
		{
			return IsSameValue(this, (BorderRadius2)obj);
		}
		else
		{
			return false;
		}
	}

	public static bool operator ==(BorderRadius2 a, BorderRadius2 b)
	{
		// Two null references compare equal, while a null on only one side gives false.
		return IsSameValue(a, b);
	}

	public static bool operator !=(BorderRadius2 a, BorderRadius2 b)
	{
		return !IsSameValue(a, b);
	}
}
