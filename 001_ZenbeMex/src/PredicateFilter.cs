/*
 * Evaluates a compiled predicate over a source's items and exposes the result as a bool binding
 * value. With requireAll true it is an all-items test, and with requireAll false it is an any-item
 * test.
 */
using System;
using System.Collections;

internal sealed class PredicateFilter : IBindingDetails, IBindingInfo
{
	private PredicateFilter(BindingSource3 source, SourceWithItems predicate, bool requireAll)
	{
		mSource = source;
		mPredicate = predicate;
		mRequireAll = requireAll;
	}

	internal static IBindingDetails Create(BindingSource3 source, BindingSource3 predicate)
	{
		return Create(source, predicate, true);
	}

	internal static IBindingDetails Create(BindingSource3 source)
	{
		return CreateInverted(source, null);
	}

	internal static IBindingDetails CreateInverted(BindingSource3 source, BindingSource3 predicate)
	{
		return Create(source, predicate, false);
	}

	private static IBindingDetails Create(BindingSource3 source, BindingSource3 predicate, bool requireAll)
	{
		SourceWithItems compiled = null;

		if (predicate != null)
		{
			compiled = ExpressionCompiler.axkh(predicate);
			// A predicate that fails to compile makes Create return null instead of a filter.
			if (compiled == null)
				return null;
		}

		return new PredicateFilter(source, compiled, requireAll);
	}

	object IBindingDetails.GetValue()
	{
		bool result = mRequireAll;

		foreach (object item in (IEnumerable)mSource.abnj())
		{
			// Without a predicate, the result is true when the source has any item and mRequireAll
			// when it has none.
			if (mPredicate == null)
				return true;

			mPredicate.GetItems()[0].cdfl(item);
			// For example, with requireAll true, items evaluating true, true, false flip the
			// result to false at the third item and stop the loop.
			if ((bool)mPredicate.GetSource().abnj() != result)
			{
				result = !result;
				break;
			}
		}

		if (mPredicate != null)
			mPredicate.GetItems()[0].cdfl();

		return result;
	}

	bool IBindingDetails.HasValue()
	{
		return false;
	}

	Type IBindingInfo.GetSourceType()
	{
		return typeof(bool);
	}

	Type IBindingInfo.GetTargetType()
	{
		return typeof(bool);
	}

	object IBindingInfo.GetSource()
	{
		return null;
	}

	object IBindingInfo.GetTarget()
	{
		return null;
	}

	bool IBindingInfo.IsBound()
	{
		return false;
	}

	private readonly BindingSource3 mSource;
	private readonly SourceWithItems mPredicate;
	private readonly bool mRequireAll;
}
