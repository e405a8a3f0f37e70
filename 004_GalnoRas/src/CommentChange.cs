/*
 * Holds the data for one comment change in plain fields behind CachingItem's read and write
 * overrides. The base's name slot carries the author and the label slot carries the initials,
 * which also serve as the item's key. Each getter returns exactly what its setter stored. Lists
 * and other reference values are kept as given, so changes made by a caller through those
 * references show up here. No member checks or converts its input.
 */
using System.Collections.Generic;
using System.Drawing;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class CommentChange : CachingItem
{
	private List<StyleChangeInfo> _styleChanges;

	private string _author;

	private string _initials;

	private string _text;

	private System.DateTime _date;

	private PointF _location;

	private ChangeType _type;

	private List<ComparisonNode3> _children;

	private RectangleF _bounds;

	private ChartTitleStyle _styleTarget;

	internal sealed override List<StyleChangeInfo> ReadStyleChanges()
	{
		return _styleChanges;
	}

	internal sealed override void WriteStyleChanges(List<StyleChangeInfo> value)
	{
		_styleChanges = value;
	}

	/// <summary>
	/// The generic name slot of the base contract carries the comment's author.
	/// </summary>
	internal sealed override string GetName()
	{
		return _author;
	}

	internal sealed override void SetName(string value)
	{
		_author = value;
	}

	/// <summary>
	/// The label slot carries the initials, and GetKey returns the same value.
	/// </summary>
	internal sealed override string GetLabel()
	{
		return _initials;
	}

	internal sealed override void SetLabel(string value)
	{
		_initials = value;
	}

	internal sealed override string GetDescription()
	{
		return _text;
	}

	internal sealed override void SetDescription(string value)
	{
		_text = value;
	}

	internal sealed override System.DateTime GetTimestamp()
	{
		return _date;
	}

	internal sealed override void SetTimestamp(System.DateTime value)
	{
		_date = value;
	}

	internal sealed override PointF GetLocation()
	{
		return _location;
	}

	internal sealed override void SetLocation(PointF value)
	{
		_location = value;
	}

	/// <summary>
	/// Fixed text, the same for every comment whatever its author or content.
	/// </summary>
	public override string GetDisplayText()
	{
		return "Comment";
	}

	internal sealed override ChangeType ReadChangeType()
	{
		return _type;
	}

	internal sealed override void WriteChangeType(ChangeType value)
	{
		_type = value;
	}

	/// <summary>
	/// Returns the very list passed to WriteChildren, not a copy, so editing it changes this item's
	/// children.
	/// </summary>
	internal sealed override List<ComparisonNode3> ReadChildren()
	{
		return _children;
	}

	internal sealed override void WriteChildren(List<ComparisonNode3> value)
	{
		_children = value;
	}

	internal override RectangleF ReadBounds()
	{
		return _bounds;
	}

	internal override void WriteBounds(RectangleF value)
	{
		_bounds = value;
	}

	internal override ChartTitleStyle ReadStyleTarget()
	{
		return _styleTarget;
	}

	internal override void WriteStyleTarget(ChartTitleStyle value)
	{
		_styleTarget = value;
	}

	internal override void AttachChild(ComparisonNode3 child)
	{
	}

	internal override object ReadSource()
	{
		return null;
	}

	/// <summary>
	/// The key is the initials alone, so comments by two authors who share the initials "AB"
	/// produce the same key.
	/// </summary>
	internal override string GetKey()
	{
		return GetLabel();
	}
}
