using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Options;

/// <summary>
/// Controls how XML document gets formatted.
/// </summary>
[ComVisible(false)]
public sealed class XmlFormatOptions : IEditOptions
{
	/// <summary>
	/// Only this assembly can create instances. Callers get the one held by
	/// XmlEditOptions.FormatOptions, which has no setter, and change it in place.
	/// </summary>
	internal XmlFormatOptions() { }

	/// <summary>
	/// This shared 10 pt default is both the starting value and the reference IsDefault compares
	/// LeftIndent against.
	/// </summary>
	private static readonly Length defaultLeftIndent = Length.FromValueWithUnit(10, Length.Unit.Pt);
	private Length leftIndent = defaultLeftIndent;

	/// <summary>
	/// Specifies whether each attribute is serialized from a new line even if it was defined on a single line originally.
	/// </summary>
	/// <remarks>
	/// Default is <see langword="false" />.
	/// </remarks>
	public bool EachAttributeFromNewline { get; set; }

	/// <summary>
	/// <para>
	/// Specifies whether the content of leaf elements (those that do not contain child elements, but only plain text) get indented from a new line.
	/// </para>
	/// <para>
	/// When <see langword="true" />, the content will be indented from a new line.
	/// </para>
	/// <para>
	/// When <see langword="false" />, the content won't be indented from a new line, instead it will be serialized at the end of the opening tag as&#160;e.g.:<br/>
	/// &lt;Open&gt;text&lt;/Close&gt;<br/>
	/// </para>
	/// </summary>
	/// <remarks>
	/// Default is <see langword="false" />.
	/// </remarks>
	public bool LeafTextNodesOnNewline { get; set; }

	/// <summary>
	/// Gets or sets how much an element's content or end tag is left-indented compared to the element's start tag.
	/// Examples:<br/>
	/// &lt;OuterElement&gt;<br/>
	/// &#160;&#160;&lt;InnerElement&gt;content&lt;/InnerElement&gt;<br/>
	/// &lt;/OuterElement&gt;<br/>
	/// <para>For the example above, an 'OuterElement' has an inner element of its own. As such, the inner element's start tag, content and end tag are all indented by this enum's value.</para>
	/// <para>Notice that the inner element doesn't have any child elements so its contents don't get indented from a new line. Instead,
	/// <i>here the contents are indented after the opening tag on the same line, as</i>:<br/>
	/// &#160;&#160;&lt;InnerElement&gt;content&lt;/InnerElement&gt;<br/>
	/// <i>because deeper indentation is not applicable here (<see cref="LeafTextNodesOnNewline"/> is false)</i>.<br/>
	/// </para>
	/// </summary>
	/// <exception cref="System.ArgumentOutOfRangeException">Length value cannot be unitless, if it is non-zero</exception>
	/// <remarks>
	/// Default is 10 points.
	/// </remarks>
	public Length LeftIndent
	{
		get => this.leftIndent;
		set
		{
			// Zero needs no unit, so a unitless 0 is accepted, while a unitless 5 throws. This
			// keeps a bare number from being read in some unit nobody chose.
			if (value.IsUnitlessNonZero)
			{
				// The numeric part of the rejected length goes into the exception as the actual
				// value, which makes the message show the bad number.
				throw new ArgumentOutOfRangeException(nameof(value), value.FloatValue, "Length value cannot be unitless, if it is non-zero");
			}
			this.leftIndent = value;
		}
	}

	/// <summary>
	/// Gets whether this instance is <see langword="default" />, i.e. it corresponds to a newly constructed instance default settings.
	/// </summary>
	public bool IsDefault => LeftIndent == defaultLeftIndent && !this.EachAttributeFromNewline && !this.LeafTextNodesOnNewline;
}
