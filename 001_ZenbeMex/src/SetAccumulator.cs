/// <summary>
/// Adds each element to the ISet held in the cursor state's current dfgp and stores the set back
/// only when acyv() is true. After the base reset, a read-only set is cleared and reported through
/// Diagnostics2.awnq. When no factory is assigned and acya() accepts HashSet&lt;T1&gt;, the factory
/// builds empty HashSets.
/// </summary>
internal sealed class SetAccumulator<T0, T1> : CollectorBase<T0, T1> where T0 : System.Collections.Generic.ISet<T1>
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsUnique()
	{
		return true;
	}

	protected override void AddElement(in T1 d, ref CursorState e)
	{
		T0 value = (T0)e.current.dfgp;
		value.Add(d);
		if (acyv())
		{
			e.current.dfgp = value;
		}
	}

	protected override void ResetIfReadOnly(ref Reader2 d, [Argument] ref CursorState e, SerializationContext x)
	{
		base.ResetIfReadOnly(ref d, ref e, x);
		if (((T0)e.current.dfgp).IsReadOnly)
		{
			e.current.dfgp = null;
			Diagnostics2.awnq(acya(), ref d, ref e);
		}
	}

	internal override void AssignCollectionFactory(CallState d, SerializationContext x)
	{
		if (d.fkhc == null && acya().IsAssignableFrom(typeof(System.Collections.Generic.HashSet<T1>)))
		{
			d.fkhc = () => new System.Collections.Generic.HashSet<T1>();
		}
	}
}
