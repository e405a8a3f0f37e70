/*
 * Adapts a document Node to the StyleChangeItem shape used in comparison results, keeping bounds,
 * change kind, style changes, children, key, tags, level and element in plain fields with getter
 * and setter pairs. Only the label, text and target come from the wrapped node, so those follow
 * the node while every other value is whatever a caller last set.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal class DocumentNodeItem : StyleChangeItem
{
	internal DocumentNodeItem(Node node)
	{
		this.node = node;
		// Children start as an empty list and style changes as an empty array, so callers can
		// enumerate them before any setter runs; tags and element start null.
		this.Children(new List<IStyledChange>());
		this.SetStyleChanges(new StyleChangeInfo[0]);
	}

	public override RectangleF Bounds()
	{
		return this.bounds;
	}

	public override void SetBounds(RectangleF value)
	{
		this.bounds = value;
	}

	public override ChangeType ChangeKind()
	{
		return this.changeKind;
	}

	public override void SetChangeKind(ChangeType value)
	{
		this.changeKind = value;
	}

	public sealed override StyleChangeInfo[] StyleChanges()
	{
		return this.styleChanges;
	}

	public sealed override void SetStyleChanges(StyleChangeInfo[] value)
	{
		this.styleChanges = value;
	}

	internal sealed override List<IStyledChange> Children()
	{
		return this.children;
	}

	internal sealed override void Children(List<IStyledChange> value)
	{
		this.children = value;
	}

	internal override string Key()
	{
		return this.key;
	}

	internal override void Key(string value)
	{
		this.key = value;
	}

	internal override List<string> Tags()
	{
		return this.tags;
	}

	internal override void Children(List<string> value)
	{
		this.tags = value;
	}

	internal override int Level()
	{
		return this.level;
	}

	internal override void Level(int value)
	{
		this.level = value;
	}

	internal override IComparisonStyle2 Element()
	{
		return this.element;
	}

	internal override void Element(IComparisonStyle2 value)
	{
		this.element = value;
	}

	public override string Label()
	{
		// The label is the name of the node's type, not its content.
		return this.node.NodeType.ToString();
	}

	public override string GetText()
	{
		return this.node.GetText();
	}

	internal override object Target()
	{
		return this.node;
	}

	/// <summary>
	/// Replacing children stores the given list itself; it is not copied here.
	/// </summary>
	internal override void ReplaceChildren(List<IStyledChange> value)
	{
		this.Children(value);
	}

	private readonly Node node;

	private RectangleF bounds;

	private ChangeType changeKind;

	private StyleChangeInfo[] styleChanges;

	private List<IStyledChange> children;

	private string key;

	private List<string> tags;

	private int level;

	private IComparisonStyle2 element;
}
