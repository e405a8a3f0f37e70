using System.Runtime.InteropServices;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Css.Properties;
using GalnoRas.Editor.HtmlCss.Serialization;

namespace GalnoRas.Editor.Options;

/// <summary>
/// Controls how XML elements are colored and how attributes part are colored (names/values).
/// </summary>
[ComVisible(false)]
public sealed class XmlHighlightOptions : IEditOptions
{
	/// <summary>
	/// Only this assembly can create instances. Callers reach the one held by
	/// XmlEditOptions.HighlightOptions and edit its fonts in place through the getters.
	/// </summary>
	internal XmlHighlightOptions() { }

	/// <summary>
	/// Attribute names, attribute values, inner text, comments and CDATA all share this 11 pt size.
	/// Tags set their own 12 pt size below.
	/// </summary>
	private static readonly FontSize defaultFontSize = FontSize.FromLength(Length.FromValueWithUnit(11, Length.Unit.Pt));

	/// <summary>
	/// Unlike the other fonts, this one gets its own 12 pt size rather than the shared 11 pt one.
	/// </summary>
	private static readonly WebFont defaultXmlTagsFont = new WebFont(ArgbColor.FromRgb(0xA3, 0x15, 0x15), FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, FontSize.FromLength(Length.FromValueWithUnit(12, Length.Unit.Pt)), "Calibri");
	/// <summary>
	/// Each instance starts from its own clone of the static default. Callers change the object
	/// these getters return, and editing a shared static would alter the defaults that IsDefault
	/// and ResetToDefault rely on.
	/// </summary>
	private WebFont xmlTagsFont = defaultXmlTagsFont.Clone();
	private static readonly WebFont defaultAttributeNamesFont = new WebFont(ArgbColor.KnownColors.CssLevel1.Red, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Calibri");
	private WebFont attributeNamesFont = defaultAttributeNamesFont.Clone();
	private static readonly WebFont defaultAttributeValuesFont = new WebFont(ArgbColor.KnownColors.CssLevel1.Blue, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Calibri");
	private WebFont attributeValuesFont = defaultAttributeValuesFont.Clone();
	private static readonly WebFont defaultInnerTextFont = new WebFont(ArgbColor.KnownColors.CssLevel1.Black, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Times New Roman");
	private WebFont innerTextFont = defaultInnerTextFont.Clone();
	private static readonly WebFont defaultHtmlCommentsFont = new WebFont(ArgbColor.KnownColors.CssLevel1.Green, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Consolas");
	private WebFont htmlCommentsFont = defaultHtmlCommentsFont.Clone();
	private static readonly WebFont defaultCDataFont = new WebFont(ArgbColor.KnownColors.CssLevel3.Coral, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Calibri");
	private WebFont cDataFont = defaultCDataFont.Clone();

	/// <summary>
	/// Gets font settings for XML tags.<br/>
	/// <para>
	/// Default is <c>ArgbColor.FromRgb(0xA3, 0x15, 0x15), FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, FontSize.FromLength(Length.FromValueWithUnit(12, Length.Unit.Pt)), "Calibri"</c>
	/// </para>
	/// </summary>
	public WebFont XmlTagsFontSettings => this.xmlTagsFont;

	/// <summary>
	/// Gets font settings for attribute names.<br/>
	/// <para>
	/// Default is <c>ArgbColor.KnownColors.CssLevel1.Red, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Calibri"</c>
	/// </para>
	/// </summary>
	public WebFont AttributeNamesFontSettings => this.attributeNamesFont;

	/// <summary>
	/// Gets font settings for attribute values.<br/>
	/// <para>
	/// Default is <c>ArgbColor.KnownColors.CssLevel1.Blue, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Calibri"</c>
	/// </para>
	/// </summary>
	public WebFont AttributeValuesFontSettings => this.attributeValuesFont;

	/// <summary>
	/// Gets font settings for inner text.<br/>
	/// <para>
	/// Default is <c>ArgbColor.KnownColors.CssLevel1.Black, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Times New Roman"</c>
	/// </para>
	/// </summary>
	public WebFont InnerTextFontSettings => this.innerTextFont;

	/// <summary>
	/// Gets font settings for (X)HTML comments regions &lt;!-- comment --&gt;.<br/>
	/// <para>
	/// Default is <c>ArgbColor.KnownColors.CssLevel1.Green, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Consolas"</c>
	/// </para>
	/// </summary>
	public WebFont HtmlCommentsFontSettings => this.htmlCommentsFont;

	/// <summary>
	/// Gets font settings for CDATA regions &lt;![CDATA[ SomeCDataHere ]]&gt;.<br/>
	/// <para>
	/// Default is <c>ArgbColor.KnownColors.CssLevel3.Coral, FontWeight.Normal, FontStyle.Normal, TextDecorationLineType.None, defaultFontSize, "Calibri"</c>
	/// </para>
	/// </summary>
	public WebFont CDataFontSettings => this.cDataFont;

	/// <summary>
	/// Gets whether this instance is <see langword="default" />, i.e. it corresponds to a newly constructed instance default settings.
	/// </summary>
	public bool IsDefault =>
		this.xmlTagsFont.Equals(defaultXmlTagsFont)
		&& this.attributeNamesFont.Equals(defaultAttributeNamesFont)
		&& this.attributeValuesFont.Equals(defaultAttributeValuesFont)
		&& this.innerTextFont.Equals(defaultInnerTextFont)
		&& this.htmlCommentsFont.Equals(defaultHtmlCommentsFont)
		&& this.cDataFont.Equals(defaultCDataFont);

	/// <summary>
	/// <para>
	/// Resets all properties of the instance to their default state as if the instance was newly constructed.
	/// </para>
	/// For values see <see cref="AttributeNamesFontSettings"/>, <see cref="AttributeValuesFontSettings"/>, <see cref="CDataFontSettings"/>,
	/// <see cref="HtmlCommentsFontSettings"/>, <see cref="InnerTextFontSettings"/> and <see cref="XmlTagsFontSettings"/>.
	/// </summary>
	public void ResetToDefault()
	{
		// Every field is replaced with a fresh clone, never the static itself. Objects a caller
		// fetched earlier keep their edits but are no longer connected to this instance.
		this.xmlTagsFont = defaultXmlTagsFont.Clone();
		this.attributeNamesFont = defaultAttributeNamesFont.Clone();
		this.attributeValuesFont = defaultAttributeValuesFont.Clone();
		this.innerTextFont = defaultInnerTextFont.Clone();
		this.htmlCommentsFont = defaultHtmlCommentsFont.Clone();
		this.cDataFont = defaultCDataFont.Clone();
	}
}
