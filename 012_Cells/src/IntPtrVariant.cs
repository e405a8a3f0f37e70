/*
 * Holds a pointer-sized cell value. Clone copies both the handle and the aerh value into a new
 * instance. Assign converts from other cell kinds, chosen by the source's aerg code, and Value
 * exposes the handle as a boxed object.
 */
using System;

internal sealed class IntPtrVariant : CellBase
{
	private IntPtr handle;

	public IntPtr GetHandle()
	{
		return this.handle;
	}

	public void SetHandle(IntPtr value)
	{
		this.handle = value;
	}

	public override CellBase Clone()
	{
		IntPtrVariant copy = new IntPtrVariant();
		copy.SetHandle(this.handle);
		copy.aeri(this.aerh());
		return copy;
	}

	public override object Value
	{
		get
		{
			return this.GetHandle();
		}
		// The value is unboxed, so anything that is not a boxed IntPtr throws
		// InvalidCastException.
		set
		{
			this.SetHandle((IntPtr)value);
		}
	}

	/// <summary>
	/// The aerh value is copied first, then each code casts the source to its concrete type, so a
	/// source whose code does not match its type throws InvalidCastException. For example, a
	/// ByteValue of 200 (code 12) becomes handle 200.
	/// </summary>
	public override CellBase Assign(CellBase source)
	{
		this.aeri(source.aerh());
		switch ((int)source.aerg())
		{
		case 0:
			this.SetHandle(((IntPtrVariant)source).GetHandle());
			break;
		case 12:
			this.SetHandle((IntPtr)(int)((ByteValue)source).GetByte());
			break;
		case 26:
			this.SetHandle((IntPtr)(int)((Int16Variant)source).GetValue());
			break;
		case 1:
			this.SetHandle((IntPtr)((ObjectVariant)source).bynb());
			break;
		case 17:
			this.SetHandle((IntPtr)(int)((SByteVariant)source).apra());
			break;
		case 16:
			// The cast to int truncates toward zero, so 2.7f gives 2.
			this.SetHandle((IntPtr)(int)((SingleVariant)source).aqjo());
			break;
		case 3:
			this.SetHandle((IntPtr)(long)((Int32Variant)source).akap());
			break;
		case 13:
			this.SetHandle((IntPtr)((CharVariant)source).atox());
			break;
		case 14:
			this.SetHandle((IntPtr)(long)((Int64Variant)source).baro());
			break;
		case 7:
			this.SetHandle((IntPtr)((ValueNode3)source).Payload());
			break;
		case 22:
			this.SetHandle((IntPtr)(long)((UInt16Variant)source).buef());
			break;
		case 19:
			this.SetHandle(new IntPtr(Convert.ToInt64(((ReferenceVariant)source).kcb())));
			break;
		case 8:
			this.SetHandle((IntPtr)(long)((DoubleCell)source).GetValue());
			break;
		case 21:
			this.SetHandle(((MethodReference)source).GetMethodPointer());
			break;
		default:
			// An unknown code throws after the aerh value has already been copied.
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
