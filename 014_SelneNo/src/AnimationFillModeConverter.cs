/*
 * Converts AnimationFillMode values to and from text. Both directions look up the same four
 * StringTable keys, so each enum member and its string stay paired. ToString maps a member to its
 * string. TryParse lowercases the input and then compares it against those strings in order.
 */
using Aspose.Css.Model.Type;
using System;

internal sealed class AnimationFillModeConverter : EnumConverterBase<AnimationFillMode>
{
    public AnimationFillModeConverter()
    {
    }

    public override string ToString(AnimationFillMode mode)
    {
        switch (mode)
        {
            case AnimationFillMode.None:
                return StringTable.GetString(1522926715);
            case AnimationFillMode.Forwards:
                return StringTable.GetString(1522926700);
            case AnimationFillMode.Backwards:
                return StringTable.GetString(1522926685);
            case AnimationFillMode.Both:
                return StringTable.GetString(1522926669);
            default:
                // Reached only for a value that is none of the four declared members, such as an
                // out-of-range integer cast to the enum.
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string value, out AnimationFillMode result)
    {
        // Lowercasing happens before any comparison, so input in any letter case matches a
        // lowercase table string. A null value throws at this call.
        string text = value.ToLower();
        if (text == StringTable.GetString(1522926715))
        {
            result = AnimationFillMode.None;
            return true;
        }
        if (text == StringTable.GetString(1522926700))
        {
            result = AnimationFillMode.Forwards;
            return true;
        }
        if (text == StringTable.GetString(1522926685))
        {
            result = AnimationFillMode.Backwards;
            return true;
        }
        // Text that matches none of the four strings raises ArgumentException rather than
        // returning false. Every path that does return gives true.
        if (!(text == StringTable.GetString(1522926669)))
        {
            throw new ArgumentException(StringTable.GetString(1522928160));
        }
        result = AnimationFillMode.Both;
        return true;
    }
}
