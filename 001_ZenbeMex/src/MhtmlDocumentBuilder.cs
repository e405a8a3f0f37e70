/*
 * Writes the document head and style sheets for an HTML export, and places images, SVG and fonts
 * either inline or as stored resources. Flush writes head elements through GetFontSource, builds
 * the font-face CSS and the page CSS, then embeds them in one element or stores them with
 * StoreResource and links them. EncodeImage and WrapSvgStream check a name cache before storing
 * anything, so repeated bytes reuse the name recorded the first time. BuildPageCss emits one class
 * rule per entry in fontKeys, after the fixed rules for body, text, image, link and page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
internal sealed class MhtmlDocumentBuilder : TextShapingBase, ITextLayout {
	/// <summary>
	/// Created on first use by GetGlyphCache.
	/// </summary>
	private GlyphCache glyphCache;
	private string currentPageName;
	private readonly HtmlOptions options;
	/// <summary>
	/// Maps original image bytes plus crop to the resource name or data URI that EncodeImage
	/// produced.
	/// </summary>
	private readonly HashKeyedCache<string> imageNames = new HashKeyedCache<string>();
	/// <summary>
	/// Keyed by SVG bytes alone, with a null crop, so each distinct SVG payload is stored once.
	/// </summary>
	private readonly HashKeyedCache<string> svgNames = new HashKeyedCache<string>();
	/// <summary>
	/// Maps a font key to its CSS class name. BuildPageCss re-keys it by class name and writes one
	/// rule per entry.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<CompositeKey2, string> fontKeys = new System.Collections.Generic.Dictionary<CompositeKey2, string>();
	internal MhtmlDocumentBuilder(IndentedXmlWriter writer, HtmlOptions htmlOptions) : base(writer, htmlOptions, LogCategory.HtmlFixed) {
		options = htmlOptions;
	}
	/// <summary>
	/// Order matters. The element opened first stays open while the encoding element, the optional
	/// meta element, the title and the styles are written inside it, and the final EndElement
	/// closes it. The encoding element's value is built from the encoding's WebName.
	/// </summary>
	internal override void Flush() {
		GetFontSource().WriteStartElement(StringTable2.Lookup(-2076910653));
		GetFontSource().WriteStartElement(StringTable2.Lookup(-2076937201));
		GetFontSource().WriteAttribute(StringTable2.Lookup(-2076937212), StringTable2.Lookup(-2076937173));
		GetFontSource().WriteAttribute(StringTable2.Lookup(-2076937128), string.Format(StringTable2.Lookup(-2076937142), options.GetEncoding().WebName));
		GetFontSource().EndElement();
		// The second element is written only when the meta text is valid; otherwise the head holds
		// just the encoding element, the title and the styles.
		if (StringHelper.IsValid(GetContext().GetMetaText())) {
			GetFontSource().WriteStartElement(StringTable2.Lookup(-2076937201));
			GetFontSource().WriteAttribute(StringTable2.Lookup(-2076914704), StringTable2.Lookup(-2076937099));
			GetFontSource().WriteAttribute(StringTable2.Lookup(-2076937128), options.GetMetaText());
			GetFontSource().EndElement();
		}
		GetFontSource().WriteStartElement(StringTable2.Lookup(-2076873805));
		GetFontSource().WriteEscapedString(options.GetTitle());
		GetFontSource().WriteFullEndElement();
		// With target-machine fonts no font rules are built and no font bytes are stored, so only
		// the page CSS is emitted.
		string fontCss = options.GetUseTargetMachineFonts() ? string.Empty : BuildFontFaceCss();
		string pageCss = BuildPageCss();
		// In embedded mode font CSS and page CSS share one element. The raw separator between them
		// is written only in compact mode.
		if (options.GetExportEmbeddedCss()) {
			GetFontSource().WriteStartElement(StringTable2.Lookup(-2076937115));
			GetFontSource().WriteAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076937071));
			if (StringHelper.IsValid(fontCss)) {
				GetFontSource().WriteText(fontCss, true);
				if (!options.GetPrettyFormat()) {
					GetFontSource().WriteRaw(StringTable2.Lookup(-2076895500));
				}
			}
			GetFontSource().WriteText(pageCss, true);
			GetFontSource().EndElement();
		} else {
			string fontCssName, separator;
			if (StringHelper.IsValid(fontCss)) {
				if (options.GetSaveFontFaceCssSeparately()) {
					fontCss = AddCssHeader(fontCss);
					fontCssName = StoreResource(StringTable2.Lookup(-2076937086), Encoding.UTF8.GetBytes(fontCss), false);
					WriteStylesheetLink(fontCssName);
				} else {
					separator = options.GetPrettyFormat() ? StringTable2.Lookup(-2076937034) : StringTable2.Lookup(-2076895500);
					pageCss = fontCss + separator + pageCss;
				}
			}
			// The header is added to the combined page CSS once. A separately saved font file gets
			// its own header at the AddCssHeader call above.
			pageCss = AddCssHeader(pageCss);
			string pageCssName = StoreResource(StringTable2.Lookup(-2076937043), Encoding.UTF8.GetBytes(pageCss), false);
			WriteStylesheetLink(pageCssName);
		}
		GetFontSource().EndElement();
	}
	internal override string GetFontCacheKey(FontMatch font) {
		return font.GetCacheKey();
	}
	internal string GetBodyClassName() {
		return string.Format(StringTable2.Lookup(-2076936996), options.GetCssClassNamesPrefix());
	}
	internal string GetTextClassName() {
		return string.Format(StringTable2.Lookup(-2076937009), options.GetCssClassNamesPrefix());
	}
	internal string GetImageClassName() {
		return string.Format(StringTable2.Lookup(-2076936967), options.GetCssClassNamesPrefix());
	}
	internal string GetLinkClassName() {
		return string.Format(StringTable2.Lookup(-2076936972), options.GetCssClassNamesPrefix());
	}
	internal string GetPageClassName() {
		return string.Format(StringTable2.Lookup(-2076936985), options.GetCssClassNamesPrefix());
	}
	/// <summary>
	/// The nested document gets load options from CreateLoadOptions and a UTF-8 encoding without a
	/// byte-order mark.
	/// </summary>
	internal StreamBackedDocument CreateDocument(Stream stream) {
		LoadOptions2 loadOptions = CreateLoadOptions();
		return new StreamBackedDocument(stream, loadOptions, this, new UTF8Encoding(false));
	}
	/// <summary>
	/// When SVG is not embedded, the whole input stream is read and the bytes are stored once per
	/// distinct payload. A new stream holding one element that references the stored name is
	/// returned in its place. When SVG is embedded, the same stream is returned untouched.
	/// </summary>
	internal Stream WrapSvgStream(Stream stream) {
		if (!options.GetExportEmbeddedSvg()) {
			byte[] data = StreamUtil.ReadAllBytes(stream);
			string name = svgNames.Get(data, null);
			if (name == null) {
				string fileName = string.Format(StringTable2.Lookup(-2076936431), FormatText(ChoiceSetEight.Mhtml, SlotKind2.Css));
				name = StoreResource(fileName, data, false);
				svgNames.Set(data, null, name);
			}
			MemoryStream result = new MemoryStream();
			IndentedXmlWriter writer = new IndentedXmlWriter(result, false);
			writer.WriteStartElement(StringTable2.Lookup(-2076936445));
			writer.WriteAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076875184));
			writer.WriteAttribute(StringTable2.Lookup(-2076845571), name);
			writer.WriteFullEndElement();
			writer.FlushWriter();
			// Rewinds so the caller reads the element from the start; otherwise the stream would
			// appear empty after writing.
			result.Position = 0L;
			return result;
		}
		return stream;
	}
	internal HtmlOptions GetOptions() {
		return options;
	}
	internal string GetCurrentPageName() {
		return currentPageName;
	}
	internal void SetCurrentPageName(string name) {
		currentPageName = name;
	}
	protected override ImageRecompressor CreateEngine() {
		return new ValueFilter(GetContext().GetJpegQuality(), GetLayoutCache(), LogCategory.HtmlFixed);
	}
	/// <summary>
	/// The cache key is the original bytes plus crop, so the same picture with two crops produces
	/// two entries, while a repeat with the same crop skips recompression. Recompressed bytes
	/// become a data URI when images are embedded, or else a stored file whose extension depends on
	/// the detected format.
	/// </summary>
	protected override string EncodeImage(byte[] imageBytes, CropRectangle crop, Size size) {
		string name = imageNames.Get(imageBytes, crop);
		// IsValid treats an empty name as a miss as well as null.
		if (!StringHelper.IsValid(name)) {
			byte[] recompressed = GetEngine().RecompressWithFilter(imageBytes, crop);
			if (GetContext().GetExportEmbeddedImages()) {
				name = ToDataUri(recompressed);
			} else {
				ImageFormat3 format = ImageCodecHelper.DetectFormat(recompressed);
				string fileName = string.Format(StringTable2.Lookup(-2076897478), FormatText(ChoiceSetEight.Mhtml, SlotKind2.Image), ControlKindTable.GetAlternateName(format));
				name = StoreResource(fileName, recompressed, false);
			}
			imageNames.Set(imageBytes, crop, name);
		}
		return name;
	}
	private void WriteStylesheetLink(string href) {
		GetFontSource().WriteStartElement(StringTable2.Lookup(-2076936386));
		GetFontSource().WriteAttribute(StringTable2.Lookup(-2076936405), StringTable2.Lookup(-2076936415));
		GetFontSource().WriteAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076937071));
		GetFontSource().WriteAttribute(StringTable2.Lookup(-2076936368), href);
		GetFontSource().WriteAttribute(StringTable2.Lookup(-2076936371), StringTable2.Lookup(-2076936327));
		GetFontSource().EndElement();
	}
	/// <summary>
	/// Images are always embedded and the page border is always off for the nested document,
	/// whatever the outer options say. The SVG setting and resource callback are passed through.
	/// </summary>
	private LoadOptions2 CreateLoadOptions() {
		LoadOptions2 loadOptions = new LoadOptions2(options.GetLoadFormat());
		loadOptions.SetPrettyFormat(GetContext().GetPrettyFormat());
		loadOptions.SetExportEmbeddedImages(true);
		loadOptions.SetShowPageBorder(false);
		loadOptions.SetResourceCallback(GetContext().GetResourceCallback());
		loadOptions.SetExportEmbeddedSvg(options.GetExportEmbeddedSvg());
		return loadOptions;
	}
	/// <summary>
	/// Returns the CSS unchanged when there is no meta text. Otherwise it prepends a header
	/// wrapping that text, then the pretty or compact separator.
	/// </summary>
	private string AddCssHeader(string css) {
		if (!StringHelper.IsValid(options.GetMetaText())) {
			return css;
		}
		string header = StringTable2.Lookup(-2076936329) + options.GetMetaText() + StringTable2.Lookup(-2076936296);
		string separator = options.GetPrettyFormat() ? StringTable2.Lookup(-2076937034) : StringTable2.Lookup(-2076895500);
		return header + separator + css;
	}
	/// <summary>
	/// Rules are emitted in a fixed order: body, text, image, link, page, then a block with two
	/// inner rules, then the per-font class rules.
	/// </summary>
	private string BuildPageCss() {
		XmlElementBuilder builder = CreateCssBuilder();
		builder.BeginRule(StringTable2.Lookup(-2076844885) + this.GetBodyClassName());
		builder.AddProperty(StringTable2.Lookup(-2076936298), StringTable2.Lookup(-2076936313));
		builder.EndRule();
		builder.BeginRule(StringTable2.Lookup(-2076844885) + GetTextClassName());
		builder.AddProperty(StringTable2.Lookup(-2076936298), StringTable2.Lookup(-2076936313));
		builder.AddProperty(StringTable2.Lookup(-2076936272), StringTable2.Lookup(-2076936282));
		builder.AddProperty(StringTable2.Lookup(-2076904382), StringTable2.Lookup(-2076936228));
		builder.AddProperty(StringTable2.Lookup(-2076936242), StringTable2.Lookup(-2076936194));
		// The extra text property is added only when target-machine fonts are used, the same case
		// in which Flush skips font-face CSS.
		if (options.GetUseTargetMachineFonts()) {
			builder.AddProperty(StringTable2.Lookup(-2076936213), StringTable2.Lookup(-2076936680));
		}
		builder.EndRule();
		builder.BeginRule(StringTable2.Lookup(-2076844885) + GetImageClassName());
		builder.AddProperty(StringTable2.Lookup(-2076936298), StringTable2.Lookup(-2076936313));
		builder.EndRule();
		builder.BeginRule(StringTable2.Lookup(-2076844885) + GetLinkClassName());
		builder.AddProperty(StringTable2.Lookup(-2076936298), StringTable2.Lookup(-2076936313));
		builder.EndRule();
		builder.BeginRule(StringTable2.Lookup(-2076844885) + GetPageClassName());
		builder.AddProperty(StringTable2.Lookup(-2076936298), StringTable2.Lookup(-2076936683));
		if (GetContext().GetShowPageBorder()) {
			builder.AddProperty(StringTable2.Lookup(-2076936698), StringTable2.Lookup(-2076936655));
		}
		this.AddPageAlignment(builder);
		builder.AddProperty(StringTable2.Lookup(-2076936613), StringTable2.Lookup(-2076936620));
		builder.EndRule();
		builder.BeginBlock(StringTable2.Lookup(-2076936633), string.Empty);
		builder.BeginRule(StringTable2.Lookup(-2076873809));
		builder.AddProperty(StringTable2.Lookup(-2076936589), 0, StringTable2.Lookup(-2076874063));
		builder.AddProperty(StringTable2.Lookup(-2076936594), 0, StringTable2.Lookup(-2076874063));
		builder.EndRule();
		builder.BeginRule(StringTable2.Lookup(-2076844885) + GetPageClassName());
		builder.AddProperty(StringTable2.Lookup(-2076936552), StringTable2.Lookup(-2076936575));
		builder.AddProperty(StringTable2.Lookup(-2076936589), 0, StringTable2.Lookup(-2076874063));
		builder.AddProperty(StringTable2.Lookup(-2076936594), 0, StringTable2.Lookup(-2076874063));
		builder.EndRule();
		builder.EndBlock();
		// Inverts fontKeys so each rule is written under its class name, followed by the font
		// properties from its key.
		ItemMap<CompositeKey2> sortedKeys = new ItemMap<CompositeKey2>();
		string className;
		CompositeKey2 fontKey;
		foreach (System.Collections.Generic.KeyValuePair<CompositeKey2, string> entry in fontKeys) {
			sortedKeys.Add(entry.Value, entry.Key);
		}
		foreach (System.Collections.Generic.KeyValuePair<string, CompositeKey2> item in sortedKeys) {
			className = item.Key;
			fontKey = item.Value;
			builder.BeginRule(StringTable2.Lookup(-2076844885) + className);
			AddFontProperties(builder, fontKey);
			builder.EndRule();
		}
		return builder.ToString();
	}
	/// <summary>
	/// Left with zero margins adds nothing, but Left with non-zero margins adds a value. Center and
	/// Right always add a value, even with zero margins. Any other alignment adds nothing. For
	/// example, Center with margins of 0 still writes the formatted zero margin.
	/// </summary>
	private void AddPageAlignment(XmlElementBuilder builder) {
		string margin = XmlElementBuilder.FormatLength(options.GetPageMargins(), StringTable2.Lookup(-2076874063));
		AlignmentKind3 alignment = options.GetPageHorizontalAlignment();
		string value;
		switch (alignment) {
		case AlignmentKind3.Left:
			value = MathUtil.IsZero(options.GetPageMargins()) ? string.Empty : string.Format(StringTable2.Lookup(-2076936516), margin);
			break;
		case AlignmentKind3.Center:
			value = string.Format(StringTable2.Lookup(-2076936539), margin);
			break;
		case AlignmentKind3.Right:
			value = string.Format(StringTable2.Lookup(-2076936499), margin);
			break;
		default:
			value = string.Empty;
			break;
		}
		// Uses the same property name as the first property of the two inner block rules.
		if (value != string.Empty) {
			builder.AddProperty(StringTable2.Lookup(-2076936589), value);
		}
	}
	/// <summary>
	/// Writes one rule per used font. The key comes from the font's own data when present,
	/// otherwise from its family name and style. The encoder's bytes are inlined as base64 or
	/// stored as a file, then combined with the encoder's location string into the source property.
	/// </summary>
	private string BuildFontFaceCss() {
		XmlElementBuilder builder = CreateCssBuilder();
		ContentProvider3 encoder = CreateFontEncoder();
		foreach (GlyphMapperBase mapper in GetUsedFonts()) {
			builder.BeginRule(StringTable2.Lookup(-2076936458));
			byte[] fontBytes;
			string source;
			CompositeKey2 fontKey = mapper.Font().GetFontData() != null ? this.CreateFontKey(mapper.Font()) : CreateFontKey(mapper.Font().GetFamilyName(), mapper.Font().GetStyle());
			AddFontProperties(builder, fontKey);
			fontBytes = encoder.GetContentBytes(mapper);
			string fileName;
			if (options.GetExportEmbeddedFonts()) {
				source = string.Format(StringTable2.Lookup(-2076936475), encoder.GetContentName(), System.Convert.ToBase64String(fontBytes));
			} else {
				fileName = string.Format(StringTable2.Lookup(-2076897478), FormatText(ChoiceSetEight.Mhtml, SlotKind2.Font), encoder.GetContentType());
				// The last argument is true only when CSS goes to external files.
				source = StoreResource(fileName, fontBytes, !options.GetExportEmbeddedCss());
			}
			string sourceValue = string.Format(StringTable2.Lookup(-2076939969), source, encoder.GetContentLocation());
			builder.AddProperty(StringTable2.Lookup(-2076939928), sourceValue);
			builder.EndRule();
		}
		return builder.ToString();
	}
	/// <summary>
	/// Turns the style into weight and style parts through AddressFormatter, giving a three-part
	/// key.
	/// </summary>
	private static CompositeKey2 CreateFontKey(string familyName, FontStyle style) {
		return new CompositeKey2(familyName, AddressFormatter.GetFontWeight(style), AddressFormatter.GetFontStyle(style));
	}
	/// <summary>
	/// Without target-machine fonts, the first part joins the family name with the embedded font
	/// data's name, and one looked-up literal fills both the weight and style parts. With
	/// target-machine fonts the key comes from AddressFormatter.
	/// </summary>
	private CompositeKey2 CreateFontKey(FontMatch font) {
		if (!GetOptions().GetUseTargetMachineFonts()) {
			return new CompositeKey2(NameFormatter2.Combine(font.GetFamilyName(), font.GetFontData().GetName()), StringTable2.Lookup(-2076939930), StringTable2.Lookup(-2076939930));
		}
		return AddressFormatter.CreateKey(font);
	}
	/// <summary>
	/// The family name is wrapped on both sides in the same looked-up string, with any single
	/// quotes inside it escaped. The fourth and fifth parts are written only when valid.
	/// </summary>
	private static void AddFontProperties(XmlElementBuilder builder, CompositeKey2 fontKey) {
		builder.AddProperty(StringTable2.Lookup(-2076939887), StringTable2.Lookup(-2076845273) + StringEscaper.EscapeSingleQuotes(fontKey.GetFirstPart()) + StringTable2.Lookup(-2076845273));
		builder.AddProperty(StringTable2.Lookup(-2076939897), fontKey.GetSecondPart());
		builder.AddProperty(StringTable2.Lookup(-2076939850), fontKey.GetThirdPart());
		if (StringHelper.IsValid(fontKey.GetFourthPart())) {
			builder.AddProperty(StringTable2.Lookup(-2076939868), fontKey.GetFourthPart());
		}
		if (StringHelper.IsValid(fontKey.GetFifthPart())) {
			builder.AddProperty(StringTable2.Lookup(-2076939831), fontKey.GetFifthPart());
		}
	}
	private XmlElementBuilder CreateCssBuilder() {
		return new XmlElementBuilder(options.GetPrettyFormat());
	}
	/// <summary>
	/// Woff and Ttf each map to their own encoder; any other format yields null.
	/// </summary>
	private ContentProvider3 CreateFontEncoder() {
		switch (options.GetFontFormat()) {
		case EncoderKind.Woff:
			return new MemoryStreamSerializer();
		case EncoderKind.Ttf:
			return new HexEncoder();
		default:
			return null;
		}
	}
	/// <summary>
	/// Builds an inline reference from the detected format's display name and the base64 bytes.
	/// </summary>
	private static string ToDataUri(byte[] imageBytes) {
		ImageFormat3 format = ImageCodecHelper.DetectFormat(imageBytes);
		return string.Format(StringTable2.Lookup(-2076939797), ControlKindTable.GetDisplayName(format), System.Convert.ToBase64String(imageBytes));
	}
	public GlyphCache GetGlyphCache() {
		if (glyphCache == null) {
			glyphCache = new GlyphCache();
		}
		return glyphCache;
	}
}
