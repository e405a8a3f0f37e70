/*
 * Converts FlexWrap values to and from the CSS keywords nowrap, wrap and wrap-reverse.
 */
using System;
using Aspose.Css.Model.Type;

/// <summary>
/// The flex wrap converter
/// </summary>
internal sealed class FlexWrapConverter : EnumConverterBase<FlexWrap>
{
    public FlexWrapConverter()
    {
    }

    public override string ToString(FlexWrap value)
    {
        switch (value)
        {
            case FlexWrap.Nowrap:
                return "nowrap";
            case FlexWrap.Wrap:
                return "wrap";
            case FlexWrap.WrapReverse:
                return "wrap-reverse";
        }
        // Any other enum value, such as a cast undefined integer, throws.
        throw new ArgumentException("Value of undefined type");
    }

    public override bool TryParse(string value, out FlexWrap result)
    {
        // ToLower makes the match case-insensitive; an unknown keyword throws ArgumentException
        // instead of returning false, and a null string throws from ToLower.
        switch (value.ToLower())
        {
            case "nowrap":
                result = FlexWrap.Nowrap;
                return true;
            case "wrap":
                result = FlexWrap.Wrap;
                return true;
            case "wrap-reverse":
                result = FlexWrap.WrapReverse;
                return true;
        }
        throw new ArgumentException("Value of undefined type");
    }
}
