/*
 * Holds one byte as a cell value and converts incoming values into that byte. Boxed numbers are
 * narrowed by explicit casts. Other cells are converted by a switch on their kind code. Anything
 * else goes through Convert.ToByte. Clone and CopyFrom carry the value from GetState along with
 * the byte.
 */
using System;

internal sealed class ByteValue : CellBase
{
	private byte byteValue;
	
	public byte GetByte()
	{
		return this.byteValue;
	}
	
	public void SetByte(byte value)
	{
		byteValue = value;
	}
	
	public override CellBase Clone()
	{
		ByteValue copy = new ByteValue();
		copy.SetByte(this.byteValue);
		copy.SetState(this.GetState());
		return copy;
	}
	
	public override object GetObjectValue()
	{
		return this.GetByte();
	}
	
	/// <summary>
	/// Each type is tested with is first, because unboxing needs the exact boxed type: a boxed int
	/// cannot be cast straight to short. In the default unchecked context, integer casts keep the
	/// low 8 bits, so a boxed int 300 becomes 44 (300 − 256). A boxed byte, a string or any other
	/// type falls through to Convert.ToByte, which range-checks instead.
	/// </summary>
	public override void SetObjectValue(object value)
	{
		if (value is short)
		{
			this.SetByte((byte) (short) value);
			return ;
		}
		if (value is int)
		{
			this.SetByte((byte) (int) value);
			return ;
		}
		if (value is long)
		{
			this.SetByte((byte) (long) value);
			return ;
		}
		if (value is ushort)
		{
			this.SetByte((byte) (ushort) value);
			return ;
		}
		if (value is uint)
		{
			this.SetByte((byte) (uint) value);
			return ;
		}
		if (value is ulong)
		{
			this.SetByte((byte) (ulong) value);
			return ;
		}
		if (value is float)
		{
			this.SetByte((byte) (float) value);
			return ;
		}
		if (value is double)
		{
			this.SetByte((byte) (double) value);
			return ;
		}
		this.SetByte(Convert.ToByte(value));
	}
	
	/// <summary>
	/// The state is copied before the switch, so it has already been replaced when an unlisted kind
	/// throws.
	/// </summary>
	public override CellBase CopyFrom(CellBase arg)
	{
		this.SetState(arg.GetState());
		// Kinds 15, 19 and 7 convert through Convert.ToByte and are range-checked. Every other
		// listed kind is cast, so out-of-range integers keep only their low 8 bits.
		switch ((int) arg.GetKind())
		{
			
			case 15: 
				this.SetByte(Convert.ToByte(((DecimsytaFennt) arg).GetValue()));
				break;
			
			case 12: 
				this.SetByte(((ByteValue) arg).GetByte());
				break;
			
			case 26: 
				this.SetByte((byte) ((Int16Variant) arg).GetValue());
				break;
			
			case 1: 
				this.SetByte((byte) ((ObjectVariant) arg).GetValue());
				break;
			
			case 13: 
				this.SetByte((byte) ((CharVariant) arg).GetValue());
				break;
			
			case 17: 
				this.SetByte((byte) ((SByteVariant) arg).GetValue());
				break;
			
			case 19: 
				this.SetByte(Convert.ToByte((object) ((ReferenceVariant) arg).GetBoxedValue()));
				break;
			
			case 8: 
				this.SetByte((byte) ((DoubleCell) arg).GetValue());
				break;
			
			case 22: 
				this.SetByte((byte) ((UInt16Variant) arg).GetValue());
				break;
			
			case 0: 
				// The pointer value is narrowed to int first and then to byte.
				this.SetByte((byte) (int) ((System.IntPtr) ((IntPtrVariant) arg).GetValue()));
				break;
			
			case 20: 
				this.SetByte((byte) (uint) ((System.UIntPtr) ((UIntPtrVariant) arg).GetValue()));
				break;
			
			case 16: 
				this.SetByte((byte) ((SingleVariant) arg).GetValue());
				break;
			
			case 3: 
				this.SetByte((byte) ((Int32Variant) arg).GetValue());
				break;
			
			case 14: 
				this.SetByte((byte) ((Int64Variant) arg).GetValue());
				break;
			
			case 7: 
				this.SetByte(Convert.ToByte(((ValueNode3) arg).Payload()));
				break;
			
			case 2: 
			case 4: 
			case 5: 
			case 6: 
			case 9: 
			case 10: 
			case 11: 
			case 18: 
			case 21: 
			case 23: 
			case 24: 
			case 25: 
			// The listed kind codes and every unknown code throw ArgumentOutOfRangeException.
			default: 
				throw new ArgumentOutOfRangeException();
			}
		return this;
	}
}
