/*
 * Holds a MethodBase as the value of a cell. GetValue and SetValue pass it through, and SetValue
 * casts to MethodBase. Clone and CopyFrom carry over both the method and the aerh value.
 */
using System.Reflection;

internal sealed class MethodReference : CellBase
{
	private MethodBase method;

	public MethodBase GetMethod()
	{
		return method;
	}

	public void SetMethod(MethodBase value)
	{
		method = value;
	}

	public System.IntPtr GetMethodPointer()
	{
		return GetMethod().MethodHandle.GetFunctionPointer();
	}

	public override object GetValue()
	{
		return GetMethod();
	}

	public override void SetValue(object obj)
	{
		SetMethod((MethodBase)obj);
	}

	public override CellBase CopyFrom(CellBase source)
	{
		// The aerh value is copied before the type check, so it has already changed when the
		// exception is thrown.
		aeri(source.aerh());
		if (source.aerg() != 21)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		SetMethod(((MethodReference)source).GetMethod());
		return this;
	}

	public override CellBase Clone()
	{
		MethodReference obj = new MethodReference
		{
			method = method
		};
		obj.aeri(aerh());
		return obj;
	}
}
