/*
 * Holds a name, a title, a property table and a list of child nodes. It reports gbh.Story as its
 * value and sends visitors to VisitStory. ShallowClone copies every field memberwise, so the clone
 * shares the properties table. It then gives the clone a new child list holding each child's own
 * ShallowClone.
 */
using System.Collections.Generic;

internal sealed class ContainerNode5 : ShallowCloneable
{
	private string name;

	private string title;

	private readonly TableDataSet properties = new TableDataSet();

	private List<ShallowCloneable> children;

	internal override void Apply(INodeVisitor2 visitor)
	{
		visitor.VisitStory(this);
	}

	internal override gbh GetValue()
	{
		return gbh.Story;
	}

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string value)
	{
		name = value;
	}

	internal string GetTitle()
	{
		return title;
	}

	internal void SetTitle(string value)
	{
		title = value;
	}

	internal TableDataSet GetProperties()
	{
		return properties;
	}

	internal List<ShallowCloneable> GetChildren()
	{
		return children;
	}

	internal void SetChildren(List<ShallowCloneable> value)
	{
		children = value;
	}

	internal override ShallowCloneable ShallowClone()
	{
		ContainerNode5 clone = (ContainerNode5)MemberwiseClone();
		// Children must already be set; the new list is sized to the original count.
		clone.SetChildren(new List<ShallowCloneable>(GetChildren().Count));
		foreach (ShallowCloneable item in GetChildren())
		{
			clone.GetChildren().Add(item.ShallowClone());
		}
		return clone;
	}
}
