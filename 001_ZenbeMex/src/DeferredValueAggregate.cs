/*
 * Folds the values a selector picks from each item of a source sequence into one result, and
 * recomputes it on every GetValue call. BuildCore prepares typed slots for the current value and
 * the running accumulator, plus a step expression that combines them. GetValue pushes the selected
 * values through those slots in sequence order. The counted variant also keeps a count slot and a
 * result expression that combines the accumulator with the number of non-null values, and it takes
 * its ITypeInfo answers from that expression instead of the accumulator.
 */
using System;
using System.Collections;

internal sealed class DeferredValueAggregate : ITypedValue, ITypeInfo
{
	private DeferredValueAggregate(IDataNode source, PackageIndex selector, EvaluatorHandle current, EvaluatorHandle accumulator, EvaluatorHandle count, IDataNode step, IDataNode result, bool isCounted, object defaultValue)
	{
		this.source = source;
		this.selector = selector;
		this.current = current;
		this.accumulator = accumulator;
		this.count = count;
		this.step = step;
		this.result = result;
		this.isCounted = isCounted;
		this.defaultValue = defaultValue;
	}

	internal static ITypedValue Build(IDataNode d, IDataNode e, ISettingsSource x)
	{
		return DeferredValueAggregate.BuildCore(d, e, false, x);
	}

	internal static ITypedValue BuildCounted(IDataNode d, IDataNode e, ISettingsSource x)
	{
		return DeferredValueAggregate.BuildCore(d, e, true, x);
	}

	/// <summary>
	/// Returns null, meaning no aggregate can be built, when e has no unary selector or when any
	/// combining expression cannot be formed; x selects the counted variant.
	/// </summary>
	private static ITypedValue BuildCore(IDataNode d, IDataNode e, bool x, ISettingsSource y)
	{
		PackageIndex selector = SortKeyResolver.FindUnary(e);
		if (selector == null)
		{
			return null;
		}
		EvaluatorHandle current = EvaluatorHandle.eqdc(selector.GetHeader(), null);
		EvaluatorHandle accumulator = EvaluatorHandle.eqdc(selector.GetHeader(), null);
		IDataNode step = DeferredValueAggregate.TryCombine(accumulator, current, y, true);
		if (step == null)
		{
			return null;
		}
		// If combining two values yields a different type, the accumulator is retyped to that type
		// and the step is rebuilt, so step results fit the slot they are stored in; incompatible
		// type codes give null.
		if (step.GetType() != accumulator.GetType())
		{
			if (!TypeConversionRules.IsAssignable(accumulator.bllr(), step.bllr()))
			{
				return null;
			}
			accumulator = EvaluatorHandle.eqdc(step, null);
			step = DeferredValueAggregate.TryCombine(accumulator, current, y, true);
		}
		EvaluatorHandle count = null;
		IDataNode result = null;
		object defaultValue = null;
		if (x)
		{
			// The count slot is double when the accumulator's type code is integral, and int
			// otherwise.
			count = EvaluatorHandle.eqdc((TypeCodeConverter.IsIntegralType(accumulator.bllr()) ? typeof(double) : typeof(int)), null);
			result = DeferredValueAggregate.TryCombine(accumulator, count, y, false);
			if (result == null)
			{
				return null;
			}
			defaultValue = AccessorRules.cxnc(result.GetType());
		}
		else
		{
			defaultValue = AccessorRules.cxnc(accumulator.GetBaseType());
		}
		return new DeferredValueAggregate(d, selector, current, accumulator, count, step, result, x, defaultValue);
	}

	/// <summary>
	/// y picks jup.choe for the step and jup.choi for the counted result; a CryptoException while
	/// building turns into null.
	/// </summary>
	private static IDataNode TryCombine(IDataNode d, IDataNode e, ISettingsSource x, bool y)
	{
		IDataNode result;
		try
		{
			result = (y ? jup.choe(d, e, x) : jup.choi(d, e, x));
		}
		catch (CryptoException)
		{
			result = null;
		}
		return result;
	}

	object ITypedValue.GetValue()
	{
		int itemCount = 0;
		// Only non-null selected values count. The first is converted and stored straight into the
		// accumulator, and each later one goes into current while the step's value replaces the
		// accumulator. For values 2, null, 5 the accumulator starts at 2, the step runs once with
		// 5, and itemCount ends at 2.
		foreach (object item in (IEnumerable)this.source.GetValue())
		{
			this.selector.GetEntries()[0].dykz(item);
			object value = this.selector.GetHeader().GetValue();
			if (value != null)
			{
				if (itemCount++ == 0)
				{
					value = ParameterBinder.ConvertValue(value, this.current, this.accumulator);
					this.accumulator.dykz(value);
				}
				else
				{
					this.current.dykz(value);
					this.accumulator.dykz(this.step.GetValue());
				}
			}
		}
		this.selector.GetEntries()[0].dykz();
		this.current.dykz();
		object result;
		if (itemCount == 0)
		{
			// With no non-null values, the counted variant throws when accumulator.bllw() is
			// false; otherwise the default precomputed in BuildCore is returned.
			if (this.isCounted && !this.accumulator.bllw())
			{
				throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076729789), this.accumulator.GetType()));
			}
			result = this.defaultValue;
		}
		else
		{
			if (this.isCounted)
			{
				object countValue = (this.count.bllr() == TypeCode.Double) ? ((object)((double)itemCount)) : ((object)itemCount);
				this.count.dykz(countValue);
				result = this.result.GetValue();
				this.count.dykz();
			}
			else
			{
				result = this.accumulator.GetValue();
			}
			this.accumulator.dykz();
		}
		return result;
	}

	bool ITypedValue.HasValue()
	{
		return false;
	}

	Type ITypeInfo.GetType()
	{
		return this.GetResultInfo().GetType();
	}

	Type ITypeInfo.GetBaseType()
	{
		return this.GetResultInfo().GetBaseType();
	}

	object ITypeInfo.GetDefault()
	{
		return this.GetResultInfo().GetDefault();
	}

	object ITypeInfo.GetBoxed()
	{
		return this.GetResultInfo().GetBoxed();
	}

	private Argument2 GetResultInfo()
	{
		if (!this.isCounted)
		{
			return this.accumulator;
		}
		return this.result;
	}

	bool ITypeInfo.IsNullable()
	{
		return false;
	}

	private readonly IDataNode source;

	private readonly PackageIndex selector;

	private readonly EvaluatorHandle current;

	private readonly EvaluatorHandle accumulator;

	private readonly EvaluatorHandle count;

	private readonly IDataNode step;

	private readonly IDataNode result;

	private readonly bool isCounted;

	private readonly object defaultValue;
}
