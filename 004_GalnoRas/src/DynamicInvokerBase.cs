/*
 * Sets the defaults for dynamic invokers that subclasses override. The numbered Invoke factories
 * return null, so a subclass gets no invocation unless it overrides them. The InvokeMember
 * overloads, SetMember and SupportsType throw unless overridden. The attributes tag each
 * InvokeMember overload with a Priority that follows its argument count.
 */
using System;

internal abstract class DynamicInvokerBase
{
	/// <summary>
	/// A null return here means no invocation was produced for this lookup.
	/// </summary>
	internal virtual InvocationBase Invoke3(string A_0)
	{
		return null;
	}

	internal virtual InvocationBase Invoke6(object A_0, string A_1)
	{
		return null;
	}

	internal virtual InvocationBase Invoke5(object A_0, string A_1, TypeMapping A_2)
	{
		return null;
	}

	internal virtual InvocationBase Invoke7(object A_0, TypeMapping[] A_1)
	{
		return null;
	}

	internal virtual InvocationBase Invoke2(string A_0, TypeMapping[] A_1)
	{
		return null;
	}

	internal virtual InvocationBase Invoke4(object A_0, string A_1, TypeMapping[] A_2)
	{
		return null;
	}

	internal virtual InvocationBase Invoke8(TypeMapping[] A_0)
	{
		return null;
	}

	/// <summary>
	/// Priority runs from 0 for this two-object form up to 5 for the seven-object form. The
	/// object-array form sets no Priority.
	/// </summary>
	[MetadataAttribute2(Source = AttributeValue.Invoke, Priority = 0)]
	[MarkerAttribute2(true)]
	internal virtual object InvokeMember(InvocationBase A_0, object A_1, object A_2)
	{
		throw new InvalidOperationException();
	}

	[MetadataAttribute2(Source = AttributeValue.Invoke, Priority = 1)]
	[MarkerAttribute2(true)]
	internal virtual object InvokeMember(InvocationBase A_0, object A_1, object A_2, object A_3)
	{
		throw new InvalidOperationException();
	}

	[MetadataAttribute2(Source = AttributeValue.Invoke, Priority = 2)]
	[MarkerAttribute2(true)]
	internal virtual object InvokeMember(InvocationBase A_0, object A_1, object A_2, object A_3, object A_4)
	{
		throw new InvalidOperationException();
	}

	[MetadataAttribute2(Source = AttributeValue.Invoke, Priority = 3)]
	[MarkerAttribute2(true)]
	internal virtual object InvokeMember(InvocationBase A_0, object A_1, object A_2, object A_3, object A_4, object A_5)
	{
		throw new InvalidOperationException();
	}

	[MetadataAttribute2(Source = AttributeValue.Invoke, Priority = 4)]
	[MarkerAttribute2(true)]
	internal virtual object InvokeMember(InvocationBase A_0, object A_1, object A_2, object A_3, object A_4, object A_5, object A_6)
	{
		throw new InvalidOperationException();
	}

	[MetadataAttribute2(Source = AttributeValue.Invoke, Priority = 5)]
	[MarkerAttribute2(true)]
	internal virtual object InvokeMember(InvocationBase A_0, object A_1, object A_2, object A_3, object A_4, object A_5, object A_6, object A_7)
	{
		throw new InvalidOperationException();
	}

	[MetadataAttribute2(Source = AttributeValue.Invoke)]
	[MarkerAttribute2(true)]
	internal virtual object InvokeMember(InvocationBase A_0, object A_1, object A_2, object[] A_3)
	{
		throw new InvalidOperationException();
	}

	/// <summary>
	/// Tagged as a Set source rather than Invoke, and throws InvalidOperationException until a
	/// subclass supplies it.
	/// </summary>
	[MetadataAttribute2(Source = AttributeValue.Set)]
	[MarkerAttribute2(true)]
	internal virtual void SetMember(InvocationBase A_0, object A_1, object A_2, object A_3)
	{
		throw new InvalidOperationException();
	}

	/// <summary>
	/// The base throws NotSupportedException, so any subclass whose type support is queried must
	/// override this.
	/// </summary>
	public virtual bool SupportsType(Type A_0)
	{
		throw new NotSupportedException();
	}
}
