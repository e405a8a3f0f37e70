internal sealed partial class FontTable : ImageSource
{
	public abstract partial class FontEntry
	{
		private byte[] data;

		private int offset;

		public FontEntry(int offset, byte[] data)
		{
			this.data = data;
			this.offset = offset;
		}
	}

	/// <summary>
	/// Font header that adds a bold flag and a byte array; its emSize argument is stored in the
	/// base fontSize field.
	/// </summary>
	public sealed class EmbeddedFontHeader : FontHeader
	{
		private byte[] data;

		private bool isBold;

		public EmbeddedFontHeader(bool isBold, string fontName, float emSize, float emWidth, float emHeight, float italicAngle, byte[] data)
			: base(fontName, emSize, emWidth, emHeight, italicAngle)
		{
			this.isBold = isBold;
			this.data = data;
		}
	}

	public abstract partial class FontHeader
	{
		private string fontName;

		private float fontSize;

		private float emWidth;

		private float emHeight;

		private float italicAngle;

		public FontHeader(string fontName, float fontSize, float emWidth, float emHeight, float italicAngle)
		{
			this.fontName = fontName;
			this.fontSize = fontSize;
			this.emHeight = emHeight;
			this.italicAngle = italicAngle;
			this.emWidth = emWidth;
		}
	}

	/// <summary>
	/// Font header that adds symbolSet and panose, received as short and kept widened to int.
	/// </summary>
	public sealed class NamedFontHeader : FontHeader
	{
		private int symbolSet;

		private int panose;

		public NamedFontHeader(string fontName, float fontSize, float emWidth, float emHeight, float italicAngle, short symbolSet, short panose)
			: base(fontName, fontSize, emWidth, emHeight, italicAngle)
		{
			this.symbolSet = symbolSet;
			this.panose = panose;
		}
	}

	/// <summary>
	/// Font entry carrying seven short metric values on top of the base offset and data.
	/// </summary>
	public sealed class FontEntryMetrics : FontEntry
	{
		private short down;

		private short up;

		private short under;

		private short fixOut;

		private short fixIn;

		private short intUp;

		private short intDown;

		public FontEntryMetrics(int offset, short down, short up, short under, short fixOut, short fixIn, short intUp, short intDown, byte[] data)
			: base(offset, data)
		{
			this.down = down;
			this.up = up;
			this.under = under;
			this.fixOut = fixOut;
			this.fixIn = fixIn;
			this.intUp = intUp;
			this.intDown = intDown;
		}
	}

	public sealed partial class FontEntryIndexed : FontEntry
	{
		/// <summary>
		/// Font entry that adds patOffset and encType; AddEntry also files these entries under
		/// akhn().
		/// </summary>
		private int patOffset;

		private short encType;

		public FontEntryIndexed(int offset, int patOffset, byte[] data, short encType)
			: base(offset, data)
		{
			this.patOffset = patOffset;
			this.encType = encType;
		}
	}

	/// <summary>
	/// Null until SetHeader runs; FontName dereferences it, so reading FontName earlier throws
	/// NullReferenceException.
	/// </summary>
	private FontHeader header;

	/// <summary>
	/// Holds only FontEntryIndexed entries; AddEntry puts each of them into entries as well.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, FontEntry> indexedEntries = new System.Collections.Generic.Dictionary<int, FontEntry>();

	private System.Collections.Generic.Dictionary<int, FontEntry> entries = new System.Collections.Generic.Dictionary<int, FontEntry>();

	/// <summary>
	/// Passes CellKind.TTF and a null ByteSourceBase to the base constructor.
	/// </summary>
	public FontTable()
		: base(CellKind.TTF, (ByteSourceBase)null)
	{
	}

	public sealed override string FontName
	{
		get
		{
			return GetHeader().akgp();
		}
	}

	public sealed override ChildItem ucb
	{
		get
		{
			// Builds a new ChildItem on every read, so two reads return different instances.
			return new ChildItem(FontName);
		}
	}

	public void SetHeader(FontHeader value)
	{
		header = value;
	}

	public void AddEntry(FontEntry entry)
	{
		// The indexer replaces an earlier entry with the same auuy() key instead of throwing as
		// Add would; the indexed map behaves the same way for akhn().
		entries[entry.auuy()] = entry;
		if (entry is FontEntryIndexed)
		{
			indexedEntries[((FontEntryIndexed)entry).akhn()] = entry;
		}
	}

	/// <summary>
	/// Returns the live dictionary, so changes made by callers alter this table.
	/// </summary>
	internal System.Collections.Generic.Dictionary<int, FontEntry> GetIndexedEntries()
	{
		return indexedEntries;
	}

	internal System.Collections.Generic.Dictionary<int, FontEntry> GetEntries()
	{
		return entries;
	}

	internal FontHeader GetHeader()
	{
		return header;
	}
}
