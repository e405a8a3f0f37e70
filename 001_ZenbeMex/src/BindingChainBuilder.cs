/*
 * Builds a chain of binding sources. Each creating append wraps the current source (the root at
 * first) in a LookupBinding link, combines that lookup with a name, sources or both through an
 * IExpressionBuilder, and stores the combined result on the newest link. Links run from first to
 * last, and the last link's Source is the chain's current value. A creating append must run before
 * any other call, because GetCurrent and SetCurrent read the last link.
 */
using System;

internal sealed class BindingChainBuilder
{
	/// <summary>
	/// Result of Build. It keeps the first link, the root and the final source alongside the type
	/// given to the base constructor.
	/// </summary>
	private sealed class ChainedBindingSource : BindingSource3
	{
		private readonly ChainLink firstLink;

		private readonly BindingSource3 root;

		private readonly BindingSource3 current;

		internal ChainedBindingSource(Type type, ChainLink firstLink, BindingSource3 root, BindingSource3 current)
			: base(type)
		{
			this.firstLink = firstLink;
			this.root = root;
			this.current = current;
		}
	}

	private sealed class ChainLink
	{
		internal readonly LookupBinding Lookup;

		/// <summary>
		/// Set by SetCurrent after each combine. A non-creating append replaces it instead of
		/// adding a link.
		/// </summary>
		internal BindingSource3 Source;

		internal ChainLink Next;

		internal ChainLink(LookupBinding lookup)
		{
			Lookup = lookup;
		}
	}

	private readonly BindingSource3 root;

	private ChainLink first;

	private ChainLink last;

	private BindingChainBuilder(BindingSource3 root)
	{
		this.root = root;
	}

	/// <summary>
	/// Each factory starts with a creating append, so the builder it returns already has one link.
	/// </summary>
	internal static BindingChainBuilder Create(BindingSource3 source, string name, EvaluationContext context, IExpressionBuilder builder)
	{
		BindingChainBuilder result = new BindingChainBuilder(source).AppendNamed(true, name, context, builder);
		return result;
	}

	internal static BindingChainBuilder CreateWithSources(BindingSource3 source, BindingSource3[] sources, EvaluationContext context, IExpressionBuilder builder)
	{
		BindingChainBuilder result = new BindingChainBuilder(source).AppendSources(true, sources, context, builder);
		return result;
	}

	internal static BindingChainBuilder CreateWithSourcesAndName(BindingSource3 source, string name, BindingSource3[] sources, EvaluationContext context, IExpressionBuilder builder)
	{
		BindingChainBuilder result = new BindingChainBuilder(source).AppendNamedSources(true, name, sources, context, builder);
		return result;
	}

	internal BindingChainBuilder AppendNamed(bool createLink, string name, EvaluationContext context, IExpressionBuilder builder)
	{
		BindingChainBuilder result = SetCurrent(builder.Combine(GetTarget(createLink), name, context));
		return result;
	}

	internal BindingChainBuilder AppendSources(bool createLink, BindingSource3[] sources, EvaluationContext context, IExpressionBuilder builder)
	{
		BindingChainBuilder result = SetCurrent(builder.Combine(GetTarget(createLink), sources, context));
		return result;
	}

	internal BindingChainBuilder AppendNamedSources(bool createLink, string name, BindingSource3[] sources, EvaluationContext context, IExpressionBuilder builder)
	{
		BindingChainBuilder result = SetCurrent(builder.Combine(GetTarget(createLink), name, sources, context));
		return result;
	}

	private BindingChainBuilder SetCurrent(BindingSource3 source)
	{
		last.Source = source;
		return this;
	}

	/// <summary>
	/// Without createLink the combine reuses the current source and the chain keeps its length.
	/// With it, the new link wraps the root when the chain is empty and the current source
	/// otherwise; that source must pass bnse() or a BindingException is thrown. Example:
	/// Create(root, "a") then AppendNamed(true, "b") gives two links, the second looking up the
	/// first link's combined result.
	/// </summary>
	private BindingSource3 GetTarget(bool createLink)
	{
		if (!createLink)
		{
			return GetCurrent();
		}
		BindingSource3 source = ((last == null) ? root : GetCurrent());
		if (!source.bnse())
		{
			throw new BindingException($"Only pattern templates are supported for conditions. Type passed: {source.GetSourceType()}");
		}
		ChainLink link = new ChainLink(LookupBinding.Create(InvocationHelper.ToTypeReference(source, true), null));
		if (last != null)
		{
			last.Next = link;
		}
		last = link;
		if (first == null)
		{
			first = link;
		}
		return last.Lookup;
	}

	internal BindingSource3 Build()
	{
		// The type is the current source's type when bnse() holds, and otherwise that type passed
		// through ReflectionTypeHelper.etqc.
		return new ChainedBindingSource(GetCurrent().bnse() ? GetCurrent().GetSourceType() : ReflectionTypeHelper.etqc(GetCurrent().GetSourceType()), first, root, GetCurrent());
	}

	internal BindingSource3 GetCurrent()
	{
		return last.Source;
	}
}
