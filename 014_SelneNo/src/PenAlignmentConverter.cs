/*
 * Converts pen alignment values to and from text. ParseEnum upper-cases the input and compares it
 * with five strings, throwing ArgumentException when none match. FormatEnum maps each of the five
 * values to its text using string-table keys other than the ones ParseEnum compares against.
 */
using System;
using System.Text;
using Aspose.Drawing;


internal sealed class PenAlignmentConverter : EnumSerializerRegistry
{
    public PenAlignmentConverter()
    {
    }


    protected override Enum ParseEnum(string value)
    {
        // ToUpper uses the current culture, and a null value throws NullReferenceException here.
        string text = value.ToUpper();
        if (text == StringTable.GetString(1522564587))
        {
            return DrPenAlignment.Center;
        }

        if (text == StringTable.GetString(1522564574))
        {
            return DrPenAlignment.Inset;
        }

        if (text == StringTable.GetString(1522564546))
        {
            return DrPenAlignment.Outset;
        }

        if (text == StringTable.GetString(1522564529))
        {
            return DrPenAlignment.Left;
        }

        if (text == StringTable.GetString(1522564538))
        {
            return DrPenAlignment.Right;
        }

        throw new ArgumentException();
    }


    protected override string FormatEnum(Enum value)
    {
        // A value that is not a DrPenAlignment fails the cast; one outside the five cases throws
        // ArgumentException.
        return ((DrPenAlignment)value) switch
        {
            DrPenAlignment.Center => StringTable.GetString(1522564526),
            DrPenAlignment.Inset => StringTable.GetString(1522564509),
            DrPenAlignment.Outset => StringTable.GetString(1522564481),
            DrPenAlignment.Left => StringTable.GetString(1522715038),
            DrPenAlignment.Right => StringTable.GetString(1522733824),
            _ => throw new ArgumentException(),
        };
    }
} //end class PenAlignmentConverter
