/*
 * Binds a source and a target layout item to a scope, all from one document. The constructor
 * rejects null items, and it rejects items or a supplied scope that belong to another document.
 * When no scope is given, it builds one from the document's scope name and the target's key.
 */
using System;

internal sealed class LayoutPair : BinaryItemBase
{
	private readonly LayoutItem sourceItem;
	private readonly LayoutItem targetItem;
	private readonly LayoutScope scope;

	public LayoutPair(LayoutItem source, LayoutItem target)
		: this(source, target, null)
	{
	}

	public LayoutPair(LayoutItem source, LayoutItem target, LayoutScope context)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246146830));
		}
		if (target == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246146811));
		}
		var document = source.GetDocument();
		if (!document.Equals(target.GetDocument()))
		{
			throw new ArgumentException(StringTable.GetString(1246146800));
		}
		// The two-argument constructor always takes this default path.
		if (context == null)
		{
			context = new LayoutScope(new LayoutScopeFactory().Create(document.GetScopeName(), target.GetKey()), document);
		}
		else
		{
			if (!document.Equals(context.GetDocument()))
			{
				throw new ArgumentException(StringTable.GetString(1246146735));
			}
		}
		sourceItem = source;
		targetItem = target;
		scope = context;
	}

	public LayoutItem GetSource()
	{
		return sourceItem;
	}

	public LayoutItem GetTarget()
	{
		return targetItem;
	}

	public LayoutScope GetContext()
	{
		return scope;
	}
}
