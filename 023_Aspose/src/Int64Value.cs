/*
 * Wraps a single long as a value adapter and passes 13 to the base constructor, the same code
 * Resolve maps back to Int64Value. Assign converts loosely typed input, Clone copies both the long
 * and the value type, and Resolve pulls a long out of another adapter by switching on that
 * adapter's code. Code here hides the base member, so it returns the stored long only when called
 * through an Int64Value reference.
 */
using System;

internal sealed class Int64Value : ValueAdapter
{
   private long value;

   public Int64Value()
       : base(13)
   {
   }

   public Int64Value(long value)
      : this()
   {
      this.value = value;
   }

   public new long Code()
   {
      return value;
   }

   public void SetValue(long value)
   {
      this.value = value;
   }

   public override object ToObject()
   {
      return Code();
   }

   /// <summary>
   /// ulong, float and double get explicit casts: floats and doubles truncate toward zero (3.9
   /// becomes 3, -3.9 becomes -3), and in an unchecked context ulong.MaxValue becomes -1; anything
   /// else goes through Convert.ToInt64.
   /// </summary>
   public override void Assign(object value)
   {
      if (value is ulong) {
         SetValue((long)((ulong)value));
      } else if (value is float) {
         SetValue((long)((float)value));
      } else if (value is double) {
         SetValue((long)((double)value));
      } else {
         SetValue(Convert.ToInt64(value));
      }
   }

   public override ValueAdapter Clone()
   {
      Int64Value b = new Int64Value();
      b.SetValue(value);
      b.SetValueType(GetValueType());
      return b;
   }

   public override ValueAdapter Resolve(ValueAdapter source)
   {
      // The value type is copied first, so it has already changed even when the switch below
      // throws.
      SetValueType(source.GetValueType());
      // Dispatches on the source's base Code value; each case casts source to the matching adapter
      // type and reads its value, and any code not listed throws ArgumentOutOfRangeException.
      switch (source.Code()) {
         case 0:
            SetValue(((NativeIntValue)source).d().ToInt64());
            break;
         case 1:
            SetValue(((Int32Value)source).d());
            break;
         case 3:
            SetValue(((UInt32Value)source).d());
            break;
         case 7:
            SetValue(Convert.ToInt64(((NullValue)source).d()));
            break;
         case 8:
            SetValue((long)((DoubleValue)source).d());
            break;
         case 12:
            SetValue(((ByteValue)source).Code());
            break;
         case 13:
            SetValue(((Int64Value)source).Code());
            break;
         case 14:
            SetValue((long)((StringValue)source).d());
            break;
         case 15:
            SetValue(Convert.ToByte(((BoolValue)source).Code()));
            break;
         case 16:
            SetValue(((UShortValue)source).Code());
            break;
         case 17:
            SetValue((long)((ULongValue)source).d());
            break;
         case 19:
            SetValue(Convert.ToInt64(((EnumValue)source).d()));
            break;
         case 20:
            SetValue((long)((NativeUIntValue)source).d().ToUInt64());
            break;
         case 22:
            SetValue(((CharValue2)source).d());
            break;
         case 26:
            SetValue((long)((ArrayValue2)source).d());
            break;
         default:
            throw new ArgumentOutOfRangeException();
      }

      return this;
   }
}
