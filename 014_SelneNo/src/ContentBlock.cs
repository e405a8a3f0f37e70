/*
 * Base for drawable blocks. Each block takes a sequential id from a shared RenderContext3. When a
 * subclass reports a resource type through GetOptions, the block also gets a description numbered
 * after the resources of that type already counted.
 */
using System;

internal abstract class ContentBlock
{
	protected RenderContext3 Context;

	protected string Description;

	private readonly int id;

	internal RenderContext3 GetContext()
	{
		return Context;
	}

	internal int GetId()
	{
		return id;
	}

	internal string GetIdText()
	{
		return string.Format(StringTable.GetString(1522553922), id);
	}

	internal bool HasOptions()
	{
		return GetOptions() != ResourceType.None;
	}

	internal string GetDescription()
	{
		return Description;
	}

	internal virtual ResourceType GetOptions()
	{
		return ResourceType.None;
	}

	protected virtual string BuildDescription()
	{
		if (!HasOptions())
		{
			throw new InvalidOperationException(StringTable.GetString(1522553904));
		}
		if (Description != null)
		{
			return Description;
		}
		// The number is one past the current count, so with two existing entries of that type the
		// description carries 3.
		return string.Format(StringTable.GetString(1522999654), PageFrame.GetPrefix(GetOptions()), Context.GetPrimaryResource().GetCount(GetOptions()) + 1);
	}

	protected PayloadCompressor GetLinkedObject()
	{
		if (!Context.GetOptions().IsCompressionEnabled())
		{
			return null;
		}
		return Context.GetCounterResource().GetCompressor(GetId(), 0);
	}

	[PortingFlag(true)]
	public abstract void Draw(IndexTableWriter graphics);

	protected ContentBlock(RenderContext3 context)
	{
		// Context and id are set first because HasOptions and BuildDescription are virtual and run
		// here, before any derived constructor body.
		Context = context;
		id = context.NextId();
		if (HasOptions())
		{
			Description = BuildDescription();
		}
	}
}
