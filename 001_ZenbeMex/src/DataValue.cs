/*
 * Converts arbitrary objects into DataValue instances. Existing DataValue objects are returned
 * unchanged, and data providers that are not themselves Asn1Object are unwrapped through their
 * data handle. Byte arrays are parsed by the ValueTypeRegistry singleton, and any other input is
 * rejected with an ArgumentException. The stream methods delegate to the registry's ConvertWith
 * and Evaluate.
 */
using System;
using System.IO;
using ZenbeMex;

internal abstract class DataValue : Asn1Object
{
	internal sealed class ValueTypeRegistry : TypedValueBase
	{
		internal static readonly TypedValueBase Instance = new ValueTypeRegistry();

		private ValueTypeRegistry()
			: base(typeof(DataValue), 5)
		{
		}
	}

	internal DataValue()
	{
	}

	public static DataValue FromObject(object d)
	{
		if (d == null)
		{
			return null;
		}
		if (d is DataValue dataValue)
		{
			return dataValue;
		}
		if (d is IDataProvider provider)
		{
			// A provider that is an Asn1Object, or whose handle is not a DataValue, falls through
			// to the ArgumentException at the end.
			if (!(d is Asn1Object) && provider.GetDataHandle() is DataValue result)
			{
				return result;
			}
		}
		else if (d is byte[] bytes)
		{
			try
			{
				return (DataValue)ValueTypeRegistry.Instance.FromBytes(bytes);
			}
			catch (IOException ex)
			{
				// A parse IOException is rethrown as an ArgumentException, with the original
				// message appended to the table text.
				throw new ArgumentException(StringTable.Get(1246003839) + ex.Message);
			}
		}
		throw new ArgumentException(StringTable.Get(1246005819) + StringUtil.GetTypeName(d));
	}

	public static DataValue FromStream(ValueSource2 d, bool e)
	{
		return (DataValue)ValueTypeRegistry.Instance.ConvertWith(d, e);
	}

	public static DataValue FromSource(DocumentHandleBase d)
	{
		if (d == null)
		{
			throw new ArgumentNullException(StringTable.Get(1246003786));
		}
		if (d is DataValue result)
		{
			return result;
		}
		// Unlike FromObject, a non-null source of another type yields null rather than an
		// exception.
		return null;
	}

	public static DataValue FromStreamShared(ValueSource2 d, bool e)
	{
		return (DataValue)ValueTypeRegistry.Instance.Evaluate(d, e);
	}

	public override string ToString()
	{
		return StringTable.Get(1247108594);
	}

	internal static DataValue FromBytes(byte[] d)
	{
		// Only an empty array is accepted; it maps to the shared DefaultOptions2.Instance.
		if (d.Length != 0)
		{
			throw new InvalidOperationException(StringTable.Get(1246003783));
		}
		return DefaultOptions2.Instance;
	}
}
