/*
 * A value node of kind 21 that wraps a MethodBase, exposing it through the untyped
 * Value21/SetValue3 pair, as a raw function pointer, and through copy and clone.
 */
using System.Reflection;

/// <summary>
/// Holds a method reference as a value.
/// </summary>
internal sealed class MethodValue : ValueNode
{
	private MethodBase value;

	public MethodValue()
			: base(21)
	{
	}

	public MethodBase GetMethod()
	{
		return this.value;
	}

	public void SetMethod(MethodBase value)
	{
		this.value = value;
	}

	public nint GetMethodPointer()
	{
		// If no method has been set, GetMethod returns null and this throws
		// NullReferenceException.
		return this.GetMethod().MethodHandle.GetFunctionPointer();
	}

	public override object Value21()
	{
		return GetMethod();
	}

	public override void SetValue3(object value)
	{
		SetMethod((MethodBase)value);
	}

	public override ValueNode CopyFrom(ValueNode source)
	{
		// The kind is taken from the source before the check, so a rejected source still leaves
		// this node's kind changed.
		this.SetKind(source.GetDeclaredKind());
		if (source.GetKind() == 21)
		{
			this.SetMethod(((MethodValue)source).GetMethod());
		}
		else
		{
			throw new global::System.ArgumentOutOfRangeException();
		}

		return this;
	}

	public override ValueNode Clone()
	{
		var result = new MethodValue();
		// The clone shares the same MethodBase reference.
		result.SetMethod(value);
		result.SetKind(GetDeclaredKind());
		return result;
	}
}
