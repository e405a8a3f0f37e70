/*
 * Holds a header as plain values: two shorts named major and minor, a size, twenty single-byte
 * slots, and an offset, limit and total. Each value has a getter and a setter. Only the minor
 * setter checks its input. Every other setter stores the value as given, and no field is checked
 * against another.
 */
using System;

internal sealed class HeaderRecord3 : ContextBase
{
    /// <summary>
    /// Set only through SetMajor, which accepts any short, including negative values.
    /// </summary>
    short major;

    /// <summary>
    /// Stays 0 until SetMinor succeeds, even though SetMinor itself accepts only 1.
    /// </summary>
    short minor;

    /// <summary>
    /// No relation to the slots or to offset, limit and total is enforced; negative sizes are
    /// stored as given.
    /// </summary>
    int size;

    /// <summary>
    /// All twenty byte slots follow one pattern: a getter returns the field, and a setter stores
    /// any byte from 0 to 255 unchanged.
    /// </summary>
    byte slot01;

    byte slot02;

    byte slot03;

    byte slot04;

    byte slot05;

    byte slot06;

    byte slot07;

    byte slot08;

    byte slot09;

    byte slot10;

    byte slot11;

    byte slot12;

    byte slot13;

    byte slot14;

    byte slot15;

    byte slot16;

    byte slot17;

    byte slot18;

    byte slot19;

    byte slot20;

    /// <summary>
    /// Offset, limit and total are independent; nothing here keeps offset within limit or limit
    /// within total.
    /// </summary>
    int offset;

    int limit;

    int total;

    public short Major()
    {
        return major;
    }

    public void SetMajor(short value)
    {
        major = value;
    }

    public short Minor()
    {
        return minor;
    }

    public void SetMinor(short value)
    {
        // Any value other than 1, such as 0, 2 or a negative, throws before the field changes, so
        // a failed call leaves the previous minor in place.
        if (value != 1)
        {
            // The exception message is looked up by number through ResourceStrings2 when the throw
            // happens.
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691428));
        }
        minor = value;
    }

    public int Size()
    {
        return size;
    }

    /// <summary>
    /// Stored without a range check; callers reading Size see exactly what was last set.
    /// </summary>
    public void SetSize(int value)
    {
        size = value;
    }

    public byte Slot01()
    {
        return slot01;
    }

    public void SetSlot01(byte value)
    {
        slot01 = value;
    }

    public byte Slot02()
    {
        return slot02;
    }

    public void SetSlot02(byte value)
    {
        slot02 = value;
    }

    public byte Slot03()
    {
        return slot03;
    }

    public void SetSlot03(byte value)
    {
        slot03 = value;
    }

    public byte Slot04()
    {
        return slot04;
    }

    public void SetSlot04(byte value)
    {
        slot04 = value;
    }

    public byte Slot05()
    {
        return slot05;
    }

    public void SetSlot05(byte value)
    {
        slot05 = value;
    }

    public byte Slot06()
    {
        return slot06;
    }

    public void SetSlot06(byte value)
    {
        slot06 = value;
    }

    public byte Slot07()
    {
        return slot07;
    }

    public void SetSlot07(byte value)
    {
        slot07 = value;
    }

    public byte Slot08()
    {
        return slot08;
    }

    public void SetSlot08(byte value)
    {
        slot08 = value;
    }

    public byte Slot09()
    {
        return slot09;
    }

    public void SetSlot09(byte value)
    {
        slot09 = value;
    }

    public byte Slot10()
    {
        return slot10;
    }

    public void SetSlot10(byte value)
    {
        slot10 = value;
    }

    public byte Slot11()
    {
        return slot11;
    }

    public void SetSlot11(byte value)
    {
        slot11 = value;
    }

    public byte Slot12()
    {
        return slot12;
    }

    public void SetSlot12(byte value)
    {
        slot12 = value;
    }

    public byte Slot13()
    {
        return slot13;
    }

    public void SetSlot13(byte value)
    {
        slot13 = value;
    }

    public byte Slot14()
    {
        return slot14;
    }

    public void SetSlot14(byte value)
    {
        slot14 = value;
    }

    public byte Slot15()
    {
        return slot15;
    }

    public void SetSlot15(byte value)
    {
        slot15 = value;
    }

    public byte Slot16()
    {
        return slot16;
    }

    public void SetSlot16(byte value)
    {
        slot16 = value;
    }

    public byte Slot17()
    {
        return slot17;
    }

    public void SetSlot17(byte value)
    {
        slot17 = value;
    }

    public byte Slot18()
    {
        return slot18;
    }

    public void SetSlot18(byte value)
    {
        slot18 = value;
    }

    public byte Slot19()
    {
        return slot19;
    }

    public void SetSlot19(byte value)
    {
        slot19 = value;
    }

    public byte Slot20()
    {
        return slot20;
    }

    /// <summary>
    /// Last of the byte slots; like the others it does no validation.
    /// </summary>
    public void SetSlot20(byte value)
    {
        slot20 = value;
    }

    public int Offset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public int Limit()
    {
        return limit;
    }

    public void SetLimit(int value)
    {
        limit = value;
    }

    public int Total()
    {
        return total;
    }

    /// <summary>
    /// Stored as given; Total is not computed from Offset and Limit.
    /// </summary>
    public void SetTotal(int value)
    {
        total = value;
    }
}
