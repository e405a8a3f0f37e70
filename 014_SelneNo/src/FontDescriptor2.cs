/*
 * Describes a font by its format, its source segments and two names, each stored both as a
 * LocaleTable and as plain text. The overloads funnel into two full constructors. One wraps string
 * names in new LocaleTables, and the other takes tables and reads their text through
 * GetPrimaryName. The static Load methods choose a reader by format. Type1 goes through
 * Type1FontLoader, and CFF becomes a descriptor built directly around the source with empty names.
 * TTF and every other format go through NameTableReader.
 */
using System.IO;

internal class FontDescriptor2 {
	
	internal FontFormat format;
	
	internal FontSource[] segments;
	
	internal LocaleTable primaryName;
	
	internal LocaleTable alternateName;
	
	internal string primaryNameText;
	
	internal string alternateNameText;
	
	/// <summary>
	/// Leaves every field null, unlike the public constructors.
	/// </summary>
	internal FontDescriptor2() : 
			base() {
	}
	
	public FontDescriptor2(FontFormat format, string name, StreamSource2 source) : 
			this(format, new FontSource(name, source)) {
	}
	
	public FontDescriptor2(FontFormat format, StreamSource2 source) : 
			this(format, new FontSource(source)) {
	}
	
	public FontDescriptor2(string name, FontFormat format, string sourceName, StreamSource2 source) : 
			this(name, format, new FontSource(sourceName, source)) {
	}
	
	public FontDescriptor2(FontFormat format, FontSource segment) : 
			this(format, new FontSource[] {
						segment}) {
	}
	
	/// <summary>
	/// The single name serves as both the primary and the alternate name.
	/// </summary>
	public FontDescriptor2(string name, FontFormat format, FontSource segment) : 
			this(name, name, format, new FontSource[] {
						segment}) {
	}
	
	public FontDescriptor2(string primaryName, string alternateName, FontFormat format, FontSource segment) : 
			this(primaryName, alternateName, format, new FontSource[] {
						segment}) {
	}
	
	/// <summary>
	/// Without names, both name tables and both texts come from empty strings.
	/// </summary>
	public FontDescriptor2(FontFormat format, FontSource[] segments) : 
			this(string.Empty, string.Empty, format, segments) {
	}
	
	public FontDescriptor2(string primaryName, string alternateName, FontFormat format, FontSource[] segments) : 
			base() {
		this.primaryName = new LocaleTable(primaryName);
		this.primaryNameText = primaryName;
		this.alternateName = new LocaleTable(alternateName);
		this.alternateNameText = alternateName;
		this.format = format;
		this.segments = segments;
	}
	
	public FontDescriptor2(LocaleTable primaryName, LocaleTable alternateName, FontFormat format, FontSource segment) : 
			this(primaryName, alternateName, format, new FontSource[] {
						segment}) {
	}
	
	/// <summary>
	/// Each name's text is read from its table once, here, so both tables must be non-null.
	/// </summary>
	public FontDescriptor2(LocaleTable primaryName, LocaleTable alternateName, FontFormat format, FontSource[] segments) : 
			base() {
		this.primaryName = primaryName;
		this.alternateName = alternateName;
		this.primaryNameText = primaryName.GetPrimaryName();
		this.alternateNameText = alternateName.GetPrimaryName();
		this.format = format;
		this.segments = segments;
	}
	
	public static FontDescriptor2 Load(string path, FontFormat format) {
		switch (format) {
			case FontFormat.Type1:
				StreamSource2 type1Source = new FileImageSource(path);
				Type1FontLoader type1Loader = new Type1FontLoader();
				return type1Loader.Convert(type1Source);
			case FontFormat.CFF:
				// The path overload builds the CFF source from a FileInfo, while the other formats
				// use FileImageSource.
				return new FontDescriptor2(format, new FontSource(new FileInfo(path)));
			case FontFormat.TTF:
			// An unrecognized format falls through to the TrueType name-table reader.
			default:
				StreamSource2 fileSource = new FileImageSource(path);
				NameTableReader reader = new NameTableReader();
				return reader.Convert(fileSource);
		}
	}
	
	public static FontDescriptor2 Load(StreamSource2 source, FontFormat format) {
		switch (format) {
			case FontFormat.Type1:
				Type1FontLoader type1Loader = new Type1FontLoader();
				return type1Loader.Convert(source);
			case FontFormat.CFF:
				return new FontDescriptor2(format, source);
			case FontFormat.TTF:
			default:
				NameTableReader reader = new NameTableReader();
				return reader.Convert(source);
		}
	}
	
	public virtual string GetPrimaryNameText() {
		return this.primaryNameText;
	}
	
	public virtual LocaleTable GetPrimaryName() {
		return this.primaryName;
	}
	
	public virtual string GetAlternateNameText() {
		return this.alternateNameText;
	}
	
	public LocaleTable GetAlternateName() {
		return this.alternateName;
	}
	
	public FontFormat GetFormat() {
		return this.format;
	}
	
	/// <summary>
	/// Returns the stored array itself, so a caller's changes to it show in this descriptor.
	/// </summary>
	public FontSource[] GetSegments() {
		return this.segments;
	}
}
