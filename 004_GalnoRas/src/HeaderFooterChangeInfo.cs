/*
 * Holds the comparison data recorded for one header or footer: its record entries, owning section,
 * change type, layout, depth, style changes, caption, tags and formatting state. Each field has a
 * plain getter and setter that store and return references as they are, so any value can be
 * replaced after construction.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class HeaderFooterChangeInfo : IMetadataList, ChangeElement
{
	private List<IRecordSet> _entries;
	private DocumentSection _owner;
	private ChangeType _changeType;
	private ShapeStyleBase _layout;
	private int _depth;
	private StyleChangeInfo[] _styleChanges;
	private string _caption;
	private List<string> _tags;
	private ComparisonStateBase _formatting;

	/// <summary>
	/// Null entries become an empty list and the layout argument is then dropped. In both cases the
	/// item starts as NotModified with an empty style-change array.
	/// </summary>
	internal HeaderFooterChangeInfo(List<IRecordSet> entries, ShapeStyleBase layout)
	{
		if (entries != null)
		{
			SetEntries(entries);
			SetLayout(layout);
		}
		else
		{
			SetEntries(new List<IRecordSet>());
		}
		SetStyleChanges(new StyleChangeInfo[0]);
		SetChangeType(ChangeType.NotModified);
	}

	/// <summary>
	/// Unlike the other constructor, this one leaves the style changes null and the layout unset.
	/// </summary>
	internal HeaderFooterChangeInfo()
	{
		SetEntries(new List<IRecordSet>());
		SetChangeType(ChangeType.NotModified);
	}

	/// <summary>
	/// Returns the stored list itself, so changes a caller makes to it show up here.
	/// </summary>
	public List<IRecordSet> Entries()
	{
		return _entries;
	}

	public void SetEntries(List<IRecordSet> entries)
	{
		_entries = entries;
	}

	public DocumentSection Owner()
	{
		return _owner;
	}

	public void SetOwner(DocumentSection owner)
	{
		_owner = owner;
	}

	public string GetElementKind()
	{
		return "HeaderFooter";
	}

	public ChangeType GetChangeType()
	{
		return _changeType;
	}

	public void SetChangeType(ChangeType changeType)
	{
		_changeType = changeType;
	}

	public ShapeStyleBase GetLayout()
	{
		return _layout;
	}

	public void SetLayout(ShapeStyleBase layout)
	{
		_layout = layout;
	}

	public int GetDepth()
	{
		return _depth;
	}

	public void SetDepth(int depth)
	{
		_depth = depth;
	}

	public StyleChangeInfo[] GetStyleChanges()
	{
		return _styleChanges;
	}

	public void SetStyleChanges(StyleChangeInfo[] styleChanges)
	{
		_styleChanges = styleChanges;
	}

	public string GetCaption()
	{
		return _caption;
	}

	public void SetCaption(string caption)
	{
		_caption = caption;
	}

	public List<string> GetTags()
	{
		return _tags;
	}

	public void SetTags(List<string> tags)
	{
		_tags = tags;
	}

	public ComparisonStateBase GetFormatting()
	{
		return _formatting;
	}

	public void SetFormatting(ComparisonStateBase formatting)
	{
		_formatting = formatting;
	}
}
