/*
 * Stores the settings of one styled item in private fields behind paired getter and setter
 * methods, plus a few public fields. Most accessors just read or write their field; SetSource also
 * raises HasSource, and Binding builds its FontSpec lazily from the annotation.
 */
using Aspose.Cells.GridDesktop;
using System.Collections;

internal sealed class StyleInfo2
{
	internal string Key;

	private string title;

	private string subtitle;

	private BuildOptions anchor;

	private string category;

	internal string Owner;

	internal string Text;

	private bool isVisible;

	private bool isLocked;

	private bool isHidden;

	private string tooltip;

	private PatternType source;

	private double scale;

	private string label;

	private string description;

	[TrackedAttribute]
	private Workbook3 annotation;

	internal FontSpec bindingCache;

	private bool isEnabled;

	/// <summary>
	/// Defaults that differ from a type's zero value: solid fill, border shown, minimum -1.0,
	/// IsActive and IsDefault true, and HtmlProgram alignment.
	/// </summary>
	private DashStyle2 fill = DashStyle2.Solid;

	private bool showBorder = true;

	private UnderlineStyle stroke;

	private double minimum = -1.0;

	internal string Comment;

	/// <summary>
	/// Becomes true only through SetSource, telling an explicitly set source apart from the default
	/// enum value.
	/// </summary>
	internal bool HasSource;

	private bool isExpanded;

	internal bool IsActive = true;

	internal bool IsDefault = true;

	private double offset;

	private string format;

	/// <summary>
	/// Each instance gets its own empty table.
	/// </summary>
	internal Hashtable Metadata = new Hashtable();

	private bool isReversed;

	private bool isGrouped;

	private string reference;

	private BorderType2 alignment = BorderType2.HtmlProgram;

	internal string Title()
	{
		return title;
	}

	internal void SetTitle(string value)
	{
		title = value;
	}

	internal string Subtitle()
	{
		return subtitle;
	}

	internal void SetSubtitle(string value)
	{
		subtitle = value;
	}

	internal BuildOptions Anchor()
	{
		return anchor;
	}

	internal void SetAnchor(BuildOptions value)
	{
		anchor = value;
	}

	internal bool IsVisible()
	{
		return isVisible;
	}

	internal void SetVisible(bool value)
	{
		isVisible = value;
	}

	internal bool IsLocked()
	{
		return isLocked;
	}

	internal void SetLocked(bool value)
	{
		isLocked = value;
	}

	internal bool IsHidden()
	{
		return isHidden;
	}

	internal void SetHidden(bool value)
	{
		isHidden = value;
	}

	internal string Tooltip()
	{
		return tooltip;
	}

	internal void SetTooltip(string value)
	{
		tooltip = value;
	}

	internal PatternType Source()
	{
		return source;
	}

	/// <summary>
	/// Any call, even with the default value, marks the source as set; nothing in this class clears
	/// HasSource again.
	/// </summary>
	internal void SetSource(PatternType value)
	{
		source = value;
		HasSource = true;
	}

	internal string Label()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal string Category()
	{
		return category;
	}

	internal void SetCategory(string value)
	{
		category = value;
	}

	internal DashStyle2 Fill()
	{
		return fill;
	}

	internal void SetFill(DashStyle2 value)
	{
		fill = value;
	}

	internal string Description()
	{
		return description;
	}

	internal void SetDescription(string value)
	{
		description = value;
	}

	internal Workbook3 Annotation()
	{
		return annotation;
	}

	internal void SetAnnotation(Workbook3 value)
	{
		annotation = value;
	}

	/// <summary>
	/// Built on first call from the current annotation with a null second argument and false;
	/// SetAnnotation leaves the cache alone, so Binding keeps returning the FontSpec built from the
	/// earlier annotation.
	/// </summary>
	internal FontSpec Binding()
	{
		if (bindingCache == null)
		{
			bindingCache = new FontSpec(annotation, null, false);
		}
		return bindingCache;
	}

	/// <summary>
	/// Passing null makes the next Binding call build a new FontSpec from the annotation.
	/// </summary>
	internal void SetBinding(FontSpec value)
	{
		bindingCache = value;
	}

	internal bool IsEnabled()
	{
		return isEnabled;
	}

	internal void SetEnabled(bool value)
	{
		isEnabled = value;
	}

	internal bool ShowBorder()
	{
		return showBorder;
	}

	internal void SetShowBorder(bool value)
	{
		showBorder = value;
	}

	internal UnderlineStyle Stroke()
	{
		return stroke;
	}

	internal void SetStroke(UnderlineStyle value)
	{
		stroke = value;
	}

	/// <summary>
	/// Returns -1.0 until SetMinimum is called.
	/// </summary>
	internal double Minimum()
	{
		return minimum;
	}

	internal void SetMinimum(double value)
	{
		minimum = value;
	}

	internal bool IsExpanded()
	{
		return isExpanded;
	}

	internal void SetExpanded(bool value)
	{
		isExpanded = value;
	}

	/// <summary>
	/// Scale and offset start at 0.0.
	/// </summary>
	internal double Scale()
	{
		return scale;
	}

	internal void SetScale(double value)
	{
		scale = value;
	}

	internal double Offset()
	{
		return offset;
	}

	internal void SetOffset(double value)
	{
		offset = value;
	}

	internal BorderType2 Alignment()
	{
		return alignment;
	}

	internal void SetAlignment(BorderType2 value)
	{
		alignment = value;
	}

	/// <summary>
	/// Format and reference start as null.
	/// </summary>
	internal string Format()
	{
		return format;
	}

	internal void SetFormat(string value)
	{
		format = value;
	}

	internal bool IsReversed()
	{
		return isReversed;
	}

	internal void SetReversed(bool value)
	{
		isReversed = value;
	}

	internal bool IsGrouped()
	{
		return isGrouped;
	}

	internal void SetGrouped(bool value)
	{
		isGrouped = value;
	}

	internal string Reference()
	{
		return reference;
	}

	internal void SetReference(string value)
	{
		reference = value;
	}
}
