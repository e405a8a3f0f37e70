/*
 * Holds a title, a name, a hint and three child parts (an item list, a renderable and a shape
 * list) for one drawing node. The constructor creates all three parts, and the shape list gets the
 * store it is given. Save writes the node to a stream through a visitor. Add10 registers the node
 * and its parts with a container. Visit routes a visitor to the first item and creates that item
 * if the list is empty.
 */
using System;
using System.IO;

internal sealed class DocumentPart : IDrawingNode2, ITitled2, INamed2, IHintHolder
{
	private IItemList items;

	private IRenderable bounds;

	private IShapeList shapes;

	private string title;

	private string name;

	private string hint;

	internal DocumentPart(IStreamStore store)
	{
		items = new MtkCollection();
		bounds = new NamedNode();
		shapes = new EntryCollection2(store);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetTitle2()
	{
		return title;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetTitle2(string value)
	{
		title = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetName()
	{
		return name;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetName(string value)
	{
		name = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetHint()
	{
		return hint;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetHint(string value)
	{
		hint = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsVisible()
	{
		// A part with a null or empty name is always visible. A named part is visible only when
		// its renderable reports that it has been rendered.
		if (!string.IsNullOrEmpty(GetName()))
		{
			return GetBounds().IsRendered();
		}
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IRenderable GetBounds()
	{
		return bounds;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetBounds(IRenderable value)
	{
		bounds = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IShapeList GetShapes()
	{
		return shapes;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IItemList GetItems()
	{
		return items;
	}

	public void Save(IVisitor3 visitor, Stream stream)
	{
		// Nothing is written unless both arguments are non-null and the visitor accepts this node
		// for the stream. After that the order is fixed: name, title, hint, items, renderable,
		// shapes.
		if (visitor == null || stream == null || !visitor.Visit(this, stream))
		{
			return;
		}
		((IVisitor2)visitor).Visit((INamed2)this);
		visitor.Visit((ITitled2)this);
		((IVisitor2)visitor).Visit((IHintHolder)this);
		items.AcceptVisitor((IVisitor2)visitor);
		bounds.Render(visitor);
		shapes.RebuildFrom(visitor);
	}

	public void Add10(IElementContainer container)
	{
		if (container == null)
		{
			return;
		}
		container.Add((IDrawingNode2)this);
		((IEntityVisitor3)container).Visit30((INamed2)this);
		container.Add((ITitled2)this);
		((IEntityVisitor3)container).Visit10((IHintHolder)this);
		// Only the parts that still need work are passed on: an unrendered renderable, a non-empty
		// item list and a shape list that is not valid. Parts that are already done are skipped.
		if (!bounds.IsRendered())
		{
			bounds.Render(container);
		}
		if (!items.IsEmpty())
		{
			items.VisitEach((IEntityVisitor3)container);
		}
		if (!shapes.IsValid())
		{
			shapes.VisitAll(container);
		}
	}

	public void Visit(IMultiVisitor visitor)
	{
		// The list is filled on demand so that index 0 exists. For example, with zero items one is
		// created, and the visitor goes to that new item.
		if (items.Count <= 0)
		{
			items.Add(items.CreateItem());
		}
		items[0].Add(visitor);
	}
}
