/*
 * Assembles nested encodable sequences, wraps drawing-text shape properties in a fixed-layout
 * object array, and supplies an LZMA saver and a presentation page lister. PropertyListBuilder
 * collects optional values through chained With calls, and Build emits them in tag order before
 * resetting them. TextShapeData is a typed view over a 16-slot array that can be rebuilt from that
 * same array. LzmaFileSaver extracts a document's content into memory before compressing it.
 * PresentationPageLoader adds one sized page entry per slide.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.LZMA;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// The three leading items are fixed at construction. Each of the nine optional slots is emitted
/// under its own tag, 0 to 8, only when it is non-null.
/// </summary>
internal sealed class PropertyListBuilder
{
	private OctetStringWrapper octets;
	private GeneralName firstName;
	private GeneralName secondName;
	private Asn1GeneralizedTime time;
	private CssValueTerm term;
	private DerOctets2 value;
	private DerOctets2 altValue;
	private DerOctets2 thirdValue;
	private DerOctets2 fourthValue;
	private DerOctets2 fifthValue;
	private ShadowStyle shadow;
	private EncodableSequence sequence;

	private PropertyListBuilder(OctetStringWrapper octets, GeneralName firstName, GeneralName secondName)
	{
		this.octets = octets;
		this.firstName = firstName;
		this.secondName = secondName;
	}

	public PropertyListBuilder WithValue(Asn1GeneralizedTime time)
	{
		this.time = time;
		return this;
	}

	public PropertyListBuilder WithValue(CssValueTerm term)
	{
		this.term = term;
		return this;
	}

	/// <summary>
	/// The cast selects the WithValue(DerOctets2) overload, so these bytes go to value (tag 2).
	/// Without it, the BinaryPartWriter overload would store them in altValue.
	/// </summary>
	public PropertyListBuilder WithValue(byte[] bytes)
	{
		return this.WithValue((DerOctets2)new BinaryPartWriter(bytes));
	}

	public PropertyListBuilder WithValue(DerOctets2 value)
	{
		this.value = value;
		return this;
	}

	/// <summary>
	/// Without a cast this resolves to WithValue(BinaryPartWriter), so the bytes go to altValue
	/// (tag 3).
	/// </summary>
	public PropertyListBuilder WithAltValue(byte[] bytes)
	{
		return this.WithValue(new BinaryPartWriter(bytes));
	}

	public PropertyListBuilder WithValue(BinaryPartWriter value)
	{
		this.altValue = value;
		return this;
	}

	/// <summary>
	/// From here on, each byte[] overload calls the DerOctets2 overload with the preceding name,
	/// and that overload stores one slot further on. Bytes given here go to thirdValue (tag 4),
	/// WithFourthValue bytes go to fourthValue (tag 5), and WithFifthValue bytes go to fifthValue
	/// (tag 6).
	/// </summary>
	public PropertyListBuilder WithThirdValue(byte[] bytes)
	{
		return this.WithAltValue((DerOctets2)new BinaryPartWriter(bytes));
	}

	/// <summary>
	/// Stores into thirdValue, tag 4.
	/// </summary>
	public PropertyListBuilder WithAltValue(DerOctets2 value)
	{
		this.thirdValue = value;
		return this;
	}

	public PropertyListBuilder WithFourthValue(byte[] bytes)
	{
		return this.WithThirdValue((DerOctets2)new BinaryPartWriter(bytes));
	}

	public PropertyListBuilder WithThirdValue(DerOctets2 value)
	{
		this.fourthValue = value;
		return this;
	}

	public PropertyListBuilder WithFifthValue(byte[] bytes)
	{
		return this.WithFourthValue((DerOctets2)new BinaryPartWriter(bytes));
	}

	public PropertyListBuilder WithFourthValue(DerOctets2 value)
	{
		this.fifthValue = value;
		return this;
	}

	public PropertyListBuilder WithValue(ShadowStyle shadow)
	{
		this.shadow = shadow;
		return this;
	}

	/// <summary>
	/// A single pair becomes a one-element sequence stored under tag 8.
	/// </summary>
	public PropertyListBuilder WithValue(PairedValue content)
	{
		return this.WithValue(ToSequence(content));
	}

	/// <summary>
	/// A null array yields a null sequence, which clears any earlier sequence, so tag 8 is left
	/// out.
	/// </summary>
	public PropertyListBuilder WithValue(PairedValue[] content)
	{
		return this.WithValue(ToSequence(content));
	}

	public PropertyListBuilder WithValue(EncodableSequence sequence)
	{
		this.sequence = sequence;
		return this;
	}

	private static EncodableSequence ToSequence(PairedValue content)
	{
		return new DerSequence((AsnEncodable)content);
	}

	/// <summary>
	/// Elements are appended in array order. An empty array still yields an empty sequence, which
	/// appears under tag 8.
	/// </summary>
	private static EncodableSequence ToSequence(PairedValue[] content)
	{
		if (content != null)
		{
			ItemList list = new ItemList(new AsnEncodable[0]);
			for (int i = 0; i < content.Length; i++)
			{
				list.AddRange(new AsnEncodable[] { content[i] });
			}
			return new DerSequence(list);
		}

		return null;
	}

	/// <summary>
	/// Output order is octets, firstName and secondName, then the set optional slots by ascending
	/// tag. For example, with only time and shadow set, the sequence holds five items: the three
	/// leading ones, then time under tag 0 and shadow under tag 7.
	/// </summary>
	public TaggedSequence2 Build()
	{
		ItemList list = new ItemList(new AsnEncodable[] { this.octets, this.firstName, this.secondName });
		this.AddTagged(list, 0, this.time);
		this.AddTagged(list, 1, this.term);
		this.AddTagged(list, 2, this.value);
		this.AddTagged(list, 3, this.altValue);
		this.AddTagged(list, 4, this.thirdValue);
		this.AddTagged(list, 5, this.fourthValue);
		this.AddTagged(list, 6, this.fifthValue);
		this.AddTagged(list, 7, this.shadow);
		this.AddTagged(list, 8, this.sequence);
		// Optional slots are cleared after each build, so a reused builder starts empty apart from
		// the three leading items, which are kept.
		this.time = null;
		this.term = null;
		this.value = null;
		this.altValue = null;
		this.thirdValue = null;
		this.fourthValue = null;
		this.fifthValue = null;
		this.shadow = null;
		this.sequence = null;
		return TaggedSequence2.FromObject(new DerSequence(list));
	}

	/// <summary>
	/// Null content is skipped, so unset slots add nothing. Each present value is wrapped in a
	/// ByteValueEntry carrying its tag.
	/// </summary>
	private void AddTagged(ItemList list, int tag, AsnEncodable content)
	{
		if (content != null)
		{
			list.AddRange(new AsnEncodable[] { new ByteValueEntry(true, tag, content) });
		}
	}
}

/// <summary>
/// Slot 0 holds a fixed marker string, slots 1 to 14 hold the shape properties, and slot 15 holds
/// an optional byte payload.
/// </summary>
internal sealed class TextShapeData
{
	private readonly object[] data;

	private TextShapeData(object[] data)
	{
		this.data = data;
	}

	/// <summary>
	/// The tag and payload slots stay null after this constructor, so Tag() returns null until
	/// SetTag is called.
	/// </summary>
	internal TextShapeData(ShapeKind2 kind, float left, float top, float width, float height, System.Drawing.Color foreColor, System.Drawing.Color backColor, string fontName, float size, System.Drawing.FontStyle fontStyle, System.Drawing.Color outlineColor, Alignment2 alignment, bool visible)
		: this(CreateEmpty())
	{
		this.SetKind(kind);
		this.SetLeft(left);
		this.SetTop(top);
		this.SetWidth(width);
		this.SetHeight(height);
		this.SetForeColor(foreColor);
		this.SetBackColor(backColor);
		this.SetFontName(fontName);
		this.SetSize(size);
		this.SetFontStyle(fontStyle);
		this.SetOutlineColor(outlineColor);
		this.SetAlignment(alignment);
		this.SetVisible(visible);
	}

	/// <summary>
	/// Wraps the given array without copying it. It returns null unless the array has exactly 16
	/// slots and slot 0 equals the marker string. The types in the other slots are not checked.
	/// </summary>
	public static TextShapeData FromArray(object[] data)
	{
		if (data == null)
		{
			return null;
		}
		if (data.Length != 16)
		{
			return null;
		}
		if (!"{87787932-4419-45C3-8CF9-26B211CC2EF5}".Equals(data[0]))
		{
			return null;
		}
		return new TextShapeData(data);
	}

	private static object[] CreateEmpty()
	{
		return new object[]
		{
			"{87787932-4419-45C3-8CF9-26B211CC2EF5}",
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null
		};
	}

	public void SetPayload(byte[] value)
	{
		this.data[15] = value;
	}

	/// <summary>
	/// The slot is cleared after reading, so the object no longer holds the bytes and a second call
	/// returns null.
	/// </summary>
	internal byte[] TakePayload()
	{
		byte[] r = (byte[])this.data[15];
		this.data[15] = null;
		return r;
	}

	/// <summary>
	/// Enum-valued slots are stored as boxed ints, so reading unboxes to int first. A getter on a
	/// null slot or a slot holding another type throws.
	/// </summary>
	public ShapeKind2 Kind()
	{
		return (ShapeKind2)(int)this.data[1];
	}

	private void SetKind(ShapeKind2 value)
	{
		this.data[1] = (int)value;
	}

	/// <summary>
	/// Unboxing needs the exact stored type. A slot holding a boxed double instead of a float makes
	/// this throw InvalidCastException.
	/// </summary>
	public float Left()
	{
		return (float)this.data[2];
	}

	private void SetLeft(float value)
	{
		this.data[2] = value;
	}

	public float Top()
	{
		return (float)this.data[3];
	}

	private void SetTop(float value)
	{
		this.data[3] = value;
	}

	public float Width()
	{
		return (float)this.data[4];
	}

	private void SetWidth(float value)
	{
		this.data[4] = value;
	}

	public float Height()
	{
		return (float)this.data[5];
	}

	private void SetHeight(float value)
	{
		this.data[5] = value;
	}

	public System.Drawing.Color ForeColor()
	{
		return (System.Drawing.Color)this.data[6];
	}

	private void SetForeColor(System.Drawing.Color value)
	{
		this.data[6] = value;
	}

	public System.Drawing.Color BackColor()
	{
		return (System.Drawing.Color)this.data[7];
	}

	private void SetBackColor(System.Drawing.Color value)
	{
		this.data[7] = value;
	}

	public string FontName()
	{
		return (string)this.data[8];
	}

	private void SetFontName(string value)
	{
		this.data[8] = value;
	}

	public float Size()
	{
		return (float)this.data[9];
	}

	private void SetSize(float value)
	{
		this.data[9] = value;
	}

	public System.Drawing.FontStyle FontStyle()
	{
		return (System.Drawing.FontStyle)((int)this.data[10]);
	}

	private void SetFontStyle(System.Drawing.FontStyle value)
	{
		this.data[10] = (int)value;
	}

	public System.Drawing.Color OutlineColor()
	{
		return (System.Drawing.Color)this.data[11];
	}

	private void SetOutlineColor(System.Drawing.Color value)
	{
		this.data[11] = value;
	}

	public Alignment2 Alignment()
	{
		return (Alignment2)((int)this.data[12]);
	}

	private void SetAlignment(Alignment2 value)
	{
		this.data[12] = (int)value;
	}

	public bool Visible()
	{
		return (bool)this.data[13];
	}

	private void SetVisible(bool value)
	{
		this.data[13] = value;
	}

	public string Tag()
	{
		return (string)this.data[14];
	}

	internal void SetTag(string value)
	{
		this.data[14] = value;
	}

	/// <summary>
	/// Returns the live backing array, so later setter calls show up in it, and changes made to it
	/// show up in the getters.
	/// </summary>
	internal object[] ToArray()
	{
		return this.data;
	}
}

internal sealed class LzmaFileSaver : ConverterBase2
{
	/// <summary>
	/// Pairs every type in LoadableTypes.CanLoad with the LZMA target type.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(LoadableTypes.CanLoad, new FileType[] { CompressionFileType.Lzma });

	protected override void SaveCore(IConvertibleDocument dataObject, Stream stream, CancellationToken cancellationToken = default)
	{
		// The cast throws unless the document is a ZipDocument.
		ZipDocument document = (ZipDocument)dataObject;
		using (LzmaArchive archive = LoaderFactory2.CreateLzmaArchive())
		{
			using (MemoryStream src = new MemoryStream())
			{
				document.brsy().Extract(src);
				// Extraction leaves the position at the end, so it is rewound here. Without that,
				// the archive would read no data.
				src.Position = 0;
				archive.SetSource(src);
				archive.Save(stream);
			}
		}
	}
}

internal sealed class PresentationPageLoader : IStreamLoader
{
	public DocumentMetadata Load(Stream stream, HandlerBase options)
	{
		DocumentMetadata r = DocumentFactory3.awni(stream, options);
		Dimensions4 dimensions = new Dimensions4(options.GetPayload(), options.GetName(), false);
		int i;
		using (PresentationLoader7 loader = new PresentationLoader7(stream, dimensions, true))
		{
			int n = loader.arfk.Slides.Count;
			// Without a license at most three slides are listed. For example, a ten-slide
			// presentation gives pages 1, 2 and 3.
			if (!GalnoRas.Merger.License.IsLicensed && n > 3)
			{
				n = 3;
			}
			System.Drawing.SizeF size = loader.arfk.SlideSize.Size;
			// The slide size is truncated, not rounded, so a width of 720.9 becomes 720. Every
			// page gets the same size.
			int w = (int)size.Width;
			int h = (int)size.Height;
			// Page numbers start at 1 and match slide order.
			for (i = 1; i <= n; i++)
			{
				ColorComponents page = new ColorComponents(w, h, i);
				r.Entries().Add(page);
			}
		}
		return r;
	}
}
