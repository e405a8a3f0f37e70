/*
 * Represents one level in a tree of nested reader states. A child copies its parent's start and
 * end positions. It either shares the parent's scope and handler or gets its own, where the
 * parent's handler creates the new one. The property bag, paragraph format and page setup are
 * looked up by walking toward the root, using the nearest node that has one set, and come back
 * null if none does.
 */
using ZenbeMex;
internal sealed class LayoutNode8 : IListLevelTarget
{
	[ZenbeMex.XAttr.xzi]
	private readonly RtfReaderState reader;
	private readonly LayoutNode8 parent;
	private readonly ChildContext scope;
	private readonly ChildHandler container;
	private PropertyBag4 propertyBag;
	private ParagraphFormat3 paragraphFormat;
	private PageSetup2 pageSetup;
	private bool dirty;
	private readonly uuo items = new uuo();
	/// <summary>
	/// -1 marks the positions and depth as not yet assigned.
	/// </summary>
	private int startPosition = -1;
	private int endPosition = -1;
	private int depth = -1;
	internal LayoutNode8(RtfReaderState reader)
	{
		this.reader = reader;
		// A root node takes its scope from the name table and uses a DocumentFieldParser as its
		// handler.
		scope = NameTable3.etic(StringTable.cgza(1247303809));
		container = new DocumentFieldParser(reader);
	}
	internal LayoutNode8(RtfReaderState reader, LayoutNode8 parent, ChildContext scope)
	{
		this.reader = reader;
		this.parent = parent;
		startPosition = parent.GetStartPosition();
		endPosition = parent.GetEndPosition();
		if (HasOwnScope(scope))
		{
			this.scope = scope;
			container = this.parent.GetContainer().CreateChildHandler(this.scope);
			return;
		}
		this.scope = this.parent.GetScope();
		container = this.parent.GetContainer();
	}
	private static bool HasOwnScope(ChildContext scope)
	{
		if (scope == null)
		{
			return false;
		}
		CompatMode mode = scope.ebmc();
		// The unsigned cast makes this true only for modes 110 and 111. For example, mode 109
		// wraps to a large value, so the child gets its own scope.
		if ((uint)(mode - 110) <= 1u)
		{
			return false;
		}
		return true;
	}
	private int ReadInitialValue()
	{
		return reader.ReadValue(0, 0);
	}
	private PropertyBag4 GetPropertyBag()
	{
		if (propertyBag != null)
		{
			return propertyBag;
		}
		if (parent == null)
		{
			return null;
		}
		return parent.GetPropertyBag();
	}
	private ParagraphFormat3 GetParagraphFormat()
	{
		if (paragraphFormat != null)
		{
			return paragraphFormat;
		}
		if (parent == null)
		{
			return null;
		}
		return parent.GetParagraphFormat();
	}
	private PageSetup2 GetPageSetup()
	{
		if (pageSetup != null)
		{
			return pageSetup;
		}
		if (parent == null)
		{
			return null;
		}
		return parent.GetPageSetup();
	}
	internal ChildContext GetScope()
	{
		return scope;
	}
	internal ChildHandler GetContainer()
	{
		return container;
	}
	internal bool IsScopeChanged()
	{
		// Compares by reference. A root always counts as changed.
		return parent == null || (object)scope != (object)parent.GetScope() || !((object)container == (object)parent.GetContainer());
	}
	internal uuo GetItems()
	{
		return items;
	}
	internal int GetStartPosition()
	{
		return startPosition;
	}
	internal void SetStartPosition(int value)
	{
		startPosition = value;
	}
	internal int GetEndPosition()
	{
		return endPosition;
	}
	internal void SetEndPosition(int value)
	{
		endPosition = value;
	}
	private Document GetDocument()
	{
		return reader.GetDocument();
	}
	internal LayoutNode8 GetParent()
	{
		return parent;
	}
	internal bool IsDirty()
	{
		return dirty;
	}
	internal void SetDirty(bool value)
	{
		dirty = value;
	}
	internal int GetDepth()
	{
		return depth;
	}
	internal void SetDepth(int value)
	{
		depth = value;
	}
}
