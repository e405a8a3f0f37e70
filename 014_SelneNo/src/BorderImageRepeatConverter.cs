/*
 * Converts BorderImageRepeat values to and from their text forms for EnumConverterBase. ToString
 * and TryParse look up the same four StringTable entries, one per enum member, so a string
 * produced by ToString parses back to the same value.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Drawing.Drawing2D;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
internal sealed class BorderImageRepeatConverter : EnumConverterBase<Aspose.Css.Model.Type.BorderImageRepeat>
{
    public BorderImageRepeatConverter()
    {
    }

    public override string ToString(Aspose.Css.Model.Type.BorderImageRepeat value)
    {
        // Each member maps to its own StringTable entry; any other value, such as an undefined
        // integer cast to the enum, throws ArgumentException.
        switch (value)
        {
            case Aspose.Css.Model.Type.BorderImageRepeat.Stretch:
                return StringTable.GetString(1522928320);
            case Aspose.Css.Model.Type.BorderImageRepeat.Repeat:
                return StringTable.GetString(1522927377);
            case Aspose.Css.Model.Type.BorderImageRepeat.Round:
                return StringTable.GetString(1522927364);
            case Aspose.Css.Model.Type.BorderImageRepeat.Space:
                return StringTable.GetString(1522927368);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string value, out Aspose.Css.Model.Type.BorderImageRepeat result)
    {
        // The input is lower-cased before the comparisons, so any casing of a stored string
        // matches when that string is lower case; a null value throws NullReferenceException here.
        string lowerValue = value.ToLower();
        if (lowerValue == StringTable.GetString(1522928320))
        {
            result = Aspose.Css.Model.Type.BorderImageRepeat.Stretch;
            return true;
        }
        if (lowerValue == StringTable.GetString(1522927377))
        {
            result = Aspose.Css.Model.Type.BorderImageRepeat.Repeat;
            return true;
        }
        if (lowerValue == StringTable.GetString(1522927364))
        {
            result = Aspose.Css.Model.Type.BorderImageRepeat.Round;
            return true;
        }
        if (lowerValue == StringTable.GetString(1522927368))
        {
            result = Aspose.Css.Model.Type.BorderImageRepeat.Space;
            return true;
        }
        // When nothing matches, the method throws ArgumentException, so a caller gets either true
        // with result set or an exception; false is never returned.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
