/*
 * Stores a native-sized integer as a state record with flags. Clone and CopyFrom both carry the
 * flags along with the value. CopyFrom picks the source's concrete type from its kind number,
 * casts to it and converts its value to IntPtr; an unlisted kind throws
 * ArgumentOutOfRangeException after the flags have already been copied, so a failed call still
 * changes them.
 */
using System;

internal sealed class NativeIntValue : StateRecord
{
    private IntPtr handle;

    //----------------------------------------------------------------------

    public NativeIntValue()
        : base(0)
    {
    }

    //----------------------------------------------------------------------

    public IntPtr GetHandle()
    {
        return this.handle;
    }

    public void SetHandle(IntPtr value)
    {
        this.handle = value;
    }

    //----------------------------------------------------------------------

    /// <summary>
    /// Returns an exact duplicate of this object.
    /// </summary>
    public override StateRecord Clone()
    {
        // The new record receives both the handle and the flags of this one.
        NativeIntValue retObj = new NativeIntValue();
        retObj.SetHandle(this.GetHandle());
        retObj.SetFlags(this.GetFlags());
        return retObj;
    }

    public override object GetBoxedValue()
    {
        return GetHandle();
    }

    public override void SetBoxedValue(object value)
    {
        // Unboxing needs a boxed IntPtr: null throws NullReferenceException and any other boxed
        // type throws InvalidCastException.
        SetHandle((IntPtr)value);
    }

    public override StateRecord CopyFrom(StateRecord updateTo)
    {
        this.SetFlags(updateTo.GetFlags());
        int newTypeEnum = updateTo.GetKind();

        switch (newTypeEnum)
        {
            case 0:
                SetHandle(((NativeIntValue)updateTo).GetHandle());
                break;
            case 12:
                // The byte widens to int first, so a byte of 200 becomes a handle of 200.
                SetHandle((IntPtr)(int)((ByteNode)updateTo).GetByte());
                break;
            case 26:
                // The value is converted through long, so the full 64-bit range is kept on a
                // 64-bit process.
                SetHandle((IntPtr)(long)((BigIntNode)updateTo).GetValue());
                break;
            case 1:
                SetHandle((IntPtr)((BoolNode)updateTo).GetValue());
                break;
            case 17:
                // The decimal-to-int conversion drops the fraction, so 3.9 gives 3, and throws
                // OverflowException outside the int range.
                SetHandle((IntPtr)(int)((DecimalNode)updateTo).GetValue());
                break;
            case 16:
                SetHandle((IntPtr)(int)((ByteValue)updateTo).GetValue());
                break;
            case 3:
                SetHandle((IntPtr)(long)((IntNode2)updateTo).GetValue());
                break;
            case 13:
                SetHandle((IntPtr)((CharNode)updateTo).GetValue());
                break;
            case 14:
                SetHandle((IntPtr)(long)((LongNode)updateTo).GetValue());
                break;
            case 7:
                SetHandle((IntPtr)((CountValue)updateTo).GetValue());
                break;
            case 22:
                // Converting through long drops the fraction, so 2.7 gives 2; the double case
                // below works the same way.
                SetHandle((IntPtr)(long)((FloatNode)updateTo).GetValue());
                break;
            case 19:
                // Convert.ToInt64 takes any convertible value: a null value gives 0, strings are
                // parsed, and doubles round to the nearest even integer, so 2.5 gives 2 and 3.5
                // gives 4, unlike the float and double cases.
                SetHandle(new IntPtr(Convert.ToInt64(((ObjectNode)updateTo).GetValueObject())));
                break;
            case 8:
                SetHandle((IntPtr)(long)((DoubleValue)updateTo).GetValue());
                break;
            case 21:
                PointerNode pointerNode = (PointerNode)updateTo;
                SetHandle(pointerNode.GetPointer());
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        // The same instance is returned, updated in place, not a new record.
        return this;
    }

}
