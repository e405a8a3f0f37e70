[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed partial class DjvuBookmark {
	[Newtonsoft.Json.JsonProperty]
	private string name;
	[Newtonsoft.Json.JsonProperty]
	private string url;
	[Newtonsoft.Json.JsonProperty]
	private DjvuBookmark[] children;
	[Newtonsoft.Json.JsonProperty]
	private DjvuBookmark parent;
	/// <summary>
	/// Page the URL points to; ResolveReferencedPage sets it during construction.
	/// </summary>
	[Newtonsoft.Json.JsonProperty]
	private SelneNo.FileFormats.Djvu.DjvuPage referencedPage;
	[Newtonsoft.Json.JsonProperty]
	private SelneNo.FileFormats.Djvu.DjvuImage document;

	/// <summary>
	/// Resolves the target page at once, so a URL that doesn't name a valid page throws here.
	/// </summary>
	public DjvuBookmark(SelneNo.FileFormats.Djvu.DjvuImage document, DjvuBookmark parent, string title, string url, DjvuBookmark[] children) {
		this.document = document;
		this.parent = parent;
		this.name = title;
		this.url = url;
		this.children = children;
		this.ResolveReferencedPage();
	}

	/// <summary>
	/// Reads this bookmark and, recursively, all of its children; each child gets this bookmark as
	/// its parent when it is built.
	/// </summary>
	internal DjvuBookmark(SerializableBinaryReader reader, SelneNo.FileFormats.Djvu.DjvuImage document, DjvuBookmark parent) {
		this.document = document;
		this.parent = parent;
		this.Read(reader);
		this.ResolveReferencedPage();
	}

	public string GetTitle() {
		return this.name;
	}

	/// <summary>
	/// The private setters assign only when the value differs; strings compare by value and other
	/// references by identity.
	/// </summary>
	private void SetTitle(string value) {
		if (this.GetTitle() != value) {
			this.name = value;
		}
	}

	public string GetUrl() {
		return this.url;
	}

	private void SetUrl(string value) {
		if (this.GetUrl() != value) {
			this.url = value;
		}
	}

	public DjvuBookmark[] GetChildren() {
		return this.children;
	}

	private void SetChildren(DjvuBookmark[] value) {
		if (this.GetChildren() != value) {
			this.children = value;
		}
	}

	public DjvuBookmark GetParent() {
		return this.parent;
	}

	private void SetParent(DjvuBookmark value) {
		if (this.GetParent() != value) {
			this.parent = value;
		}
	}

	public SelneNo.FileFormats.Djvu.DjvuPage GetReferencedPage() {
		return this.referencedPage;
	}

	private void SetReferencedPage(SelneNo.FileFormats.Djvu.DjvuPage value) {
		if (this.GetReferencedPage() != value) {
			this.referencedPage = value;
		}
	}

	public SelneNo.FileFormats.Djvu.DjvuImage GetDocument() {
		return this.document;
	}

	private void SetDocument(SelneNo.FileFormats.Djvu.DjvuImage value) {
		if (this.GetDocument() != value) {
			this.document = value;
		}
	}

	public override string ToString() {
		string format = StringDecoder.DecodeString(312515376);
		return System.String.Format(format, this.GetTitle(), this.GetUrl());
	}

	/// <summary>
	/// The URL must parse as an integer or, if it starts with a fixed prefix, parse as one after
	/// its first character is dropped. The number is 1-based, so "3" selects DjvuPages[2]. A parse
	/// failure, a null Pages, or a number outside 1..Pages.Length throws.
	/// </summary>
	private void ResolveReferencedPage() {
		int pageNumber = 0;
		if (!DjvuHelpers.TryParseInt(this.GetUrl(), out pageNumber) && (!this.GetUrl().StartsWith(StringDecoder.DecodeString(312677356)) || !DjvuHelpers.TryParseInt(this.GetUrl().Substring(1), out pageNumber))) {
			throw new System.Exception(StringDecoder.DecodeString(312515323) + this.GetUrl());
		} else {
			--pageNumber;
			if (pageNumber < 0 || this.GetDocument().Pages == null || pageNumber >= this.GetDocument().Pages.Length) {
				throw new System.Exception(StringDecoder.DecodeString(312515264) + this.GetUrl());
			} else {
				this.SetReferencedPage(this.GetDocument().DjvuPages[pageNumber]);
			}
		}
	}

	/// <summary>
	/// The layout is one byte for the child count (so at most 255 children), then a 24-bit
	/// big-endian length and a UTF-8 title, the same for the URL, then each child encoded the same
	/// way, depth first.
	/// </summary>
	private void Read(SerializableBinaryReader reader) {
		int childCount = reader.ReadByte();
		int length = reader.ReadInt24BigEndian();
		this.SetTitle(reader.ReadUtf8String(length));
		length = reader.ReadInt24BigEndian();
		this.SetUrl(reader.ReadUtf8String(length));
		System.Collections.Generic.List<DjvuBookmark> items = new System.Collections.Generic.List<DjvuBookmark>();

		for (int i = 0; i < childCount; ++i) {
			items.Add(new DjvuBookmark(reader, this.GetDocument(), this));
		}

		this.children = items.ToArray();
	}

	/// <summary>
	/// Holds a single shared instance whose SelectKey returns the bookmark's vzy() result;
	/// KeySelector is not assigned in this class.
	/// </summary>
	[System.Serializable]
	private sealed class BookmarkKeySelector {
		public static ItemPredicate<DjvuBookmark, int> KeySelector;
		public static readonly DjvuBookmark.BookmarkKeySelector Instance = new DjvuBookmark.BookmarkKeySelector();

		internal int SelectKey(DjvuBookmark bookmark) {
			return bookmark.vzy();
		}
	}
}
