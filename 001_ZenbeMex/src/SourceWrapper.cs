/*
 * Wraps a ValueList2 and returns it as its data handle. The factories return an existing
 * SourceWrapper unchanged and otherwise wrap a list from brye or bryf. FromObject maps null to
 * null, while FromBase throws ArgumentNullException for null and returns null when brye yields no
 * list.
 */
using System;

internal sealed class SourceWrapper : DocumentHandleBase
{
	private readonly ValueList2 items;

	private SourceWrapper(ValueList2 items)
	{
		this.items = items;
	}

	public SourceWrapper(params Argument2[] arguments)
	{
		// Array covariance lets the Argument2 array stand as DocumentHandleBase handles for
		// ItemList2 without copying.
		DocumentHandleBase[] handles = arguments;
		items = new ItemList2(handles);
	}

	public static SourceWrapper FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		if (value is SourceWrapper wrapper)
		{
			return wrapper;
		}
		return new SourceWrapper(ValueList2.brye(value));
	}

	public static SourceWrapper FromSourceWithFlag(ValueSource2 source, bool flag)
	{
		return new SourceWrapper(ValueList2.brye(source, flag));
	}

	public static SourceWrapper FromBase(DocumentHandleBase handle)
	{
		if (handle == null)
		{
			throw new ArgumentNullException("obj");
		}
		if (handle is SourceWrapper result)
		{
			return result;
		}
		ValueList2 list = ValueList2.brye(handle);
		if (list != null)
		{
			return new SourceWrapper(list);
		}
		return null;
	}

	public static SourceWrapper FromReadOnlySource(ValueSource2 source, bool flag)
	{
		return new SourceWrapper(ValueList2.bryf(source, flag));
	}

	public override Asn1Object GetDataHandle()
	{
		return items;
	}
}
