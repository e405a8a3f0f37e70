/*
 * Holds one sbyte node value under kind code 17 and converts other inputs into it. SetValue3
 * narrows boxed integer and floating types with plain casts and sends every other type through
 * Convert.ToSByte. CopyFrom takes the other node's flags, then reads its value by casting the node
 * to the type paired with its kind code. Clone copies both the value and the flags into a new
 * node.
 */
using System;

internal sealed class SByteValue : ValueNode
{
    private sbyte number;

    public SByteValue() : base( 17 )
    {
    }

    public sbyte GetValue()
    {
        return number;
    }

    public void SetValue( sbyte value )
    {
        number = value;
    }

    public override object Value21()
    {
        return GetValue();
    }

    public override void SetValue3( object value )
    {
        switch (value)
        {
            // Integer casts narrow without a range check under C#'s default unchecked context,
            // keeping only the low eight bits; for example, int 200 becomes -56.
            case byte b:
                SetValue( (sbyte)b );
                return;
            case short s:
                SetValue( (sbyte)s );
                return;
            case int i:
                SetValue( (sbyte)i );
                return;
            case long l:
                SetValue( (sbyte)l );
                return;
            case ushort us:
                SetValue( (sbyte)us );
                return;
            case uint ui:
                SetValue( (sbyte)ui );
                return;
            case ulong ul:
                SetValue( (sbyte)ul );
                return;
            case float f:
                SetValue( (sbyte)f );
                return;
            case double d:
                SetValue( (sbyte)d );
                return;
            default:
                // An sbyte or a bool also arrives here; Convert.ToSByte(true) gives 1. Unlike the
                // casts above, an out-of-range value such as decimal 200 throws OverflowException.
                SetValue( Convert.ToSByte( value ) );
                return;
        }
    }

    public override ValueNode Clone()
    {
        SByteValue copy = new SByteValue();
        copy.SetValue( number );
        copy.SetFlags( GetFlags() );
        return copy;
    }

    public override ValueNode CopyFrom( ValueNode other )
    {
        // Flags are copied before the switch, so an unlisted kind throws
        // ArgumentOutOfRangeException after this node's flags have already changed.
        SetFlags( other.GetFlags() );
        switch (other.GetKind())
        {
            case 15:
                SetValue( Convert.ToSByte( ((BooleanAttribute)other).Enabled ) );
                break;
            case 17:
                SetValue( ((SByteValue)other).GetValue() );
                break;
            case 19:
                SetValue( Convert.ToSByte( ((EnumProperty)other).GetValue() ) );
                break;
            case 12:
                SetValue( (sbyte)((ByteValue)other).GetNumber() );
                break;
            case 26:
                SetValue( (sbyte)((Int16Value)other).GetValue() );
                break;
            case 1:
                SetValue( (sbyte)((SizeHolder)other).GetValue() );
                break;
            case 16:
                SetValue( (sbyte)((UInt16Variant)other).GetValue() );
                break;
            case 3:
                SetValue( (sbyte)((UnsignedIntegerValue)other).GetValue() );
                break;
            case 13:
                SetValue( (sbyte)((Int64Variant)other).GetValue() );
                break;
            case 14:
                SetValue( (sbyte)((UlongValue)other).GetValue() );
                break;
            case 7:
                SetValue( Convert.ToSByte( ((ObjectValue)other).GetValue() ) );
                break;
            case 0:
                SetValue( (sbyte)(int)((HandleValueNode)other).GetHandle() );
                break;
            case 22:
                SetValue( (sbyte)((FloatPropertyValue)other).Value20() );
                break;
            case 8:
                SetValue( (sbyte)((NumberValue)other).GetNumber() );
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
