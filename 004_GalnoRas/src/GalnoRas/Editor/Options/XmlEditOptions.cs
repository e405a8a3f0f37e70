using System.Runtime.InteropServices;
using System.Text;
using GalnoRas.Editor.HtmlCss.Serialization;

namespace GalnoRas.Editor.Options
{
	/// <summary>
	/// Options affecting XML editing.
	/// </summary>
	[ComVisible(false)]
	public sealed class XmlEditOptions : IEditOptions
	{
		/// <summary>
		/// Default ctor.
		/// </summary>
		public XmlEditOptions()
		{
			
		}

		/// <summary>
		/// Overrides encoding detected from the file contents, if any.
		/// </summary>
		/// <remarks>
		/// Default is <see langword="null"/>: when loading, it detects encoding from file contents and defaults to UTF-8, when saving, it keeps the same encoding.
		/// </remarks>
		public Encoding Encoding { get; set; }

		/// <summary>
		/// When <see langword="true" />, if the input is not a valid <i>well-formed structured</i> XML, then it is fixed so that the output is saved as generally valid XML.
		/// Usually, that means escaping the extra-markup tag characters as &lt; &gt; etc., for example for ELEMENT [ ELEMENT , ... ]*.
		/// Such a fix results in a valid XML where ELEMENT instead of real child markup is an inner text of its parent element.
		/// </summary>
		/// <remarks>
		/// Default is <see langword="false" />.
		/// </remarks>
		public bool FixIncorrectStructure { get; set; }

		/// <summary>
		/// When <see langword="true" />, then resulting document will contain clickable URIs.
		/// <para>
		/// When <see langword="false" />, then text will be processed in plain way and no URIs will be converted to clickable hyperlinks.
		/// </para>
		/// </summary>
		/// <remarks>
		/// Default is <see langword="false" />.
		/// </remarks>
		public bool RecognizeUris { get; set; }

		/// <summary>
		/// When <see langword="true" />, then resulting document will contain clickable e-mails.
		/// <para>
		/// When <see langword="false" />, then text will be processed in plain way and no e-mails will be converted to clickable mailto-hyperlinks.
		/// </para>
		/// </summary>
		/// <remarks>
		/// Default is <see langword="false" />.
		/// </remarks>
		public bool RecognizeEmails { get; set; }

		/// <summary>
		/// When <see langword="true" />, then resulting document will not have any trailing whitespaces after closing tag.
		/// </summary>
		/// <remarks>
		/// Default is <see langword="false" />.
		/// </remarks>
		public bool TrimTrailingWhitespaces { get; set; }

		/// <summary>
		/// Specifies how to serialize attribute values.
		/// </summary>
		/// <remarks>
		/// Default is <see cref="QuoteType.DoubleQuote"/>.
		/// </remarks>
		public QuoteType AttributeValuesQuoteType { get; set; } = QuoteType.DoubleQuote;

		/// <summary>
		/// Controls how XML is highlighted by text fonts.
		/// </summary>
		public XmlHighlightOptions HighlightOptions { get; } = new XmlHighlightOptions();

		/// <summary>
		/// Controls how XML document gets indented, whether <see langword="null" /> is serialized and in what format.
		/// </summary>
		public XmlFormatOptions FormatOptions { get; } = new XmlFormatOptions();
	}
}
