/*
 * Converts ObjectFit values to and from CSS keyword text, one keyword per member: fill, contain,
 * cover, none and scale-down. Both methods use the same five lowercase spellings, so ToString
 * output always parses back to the same member.
 */
using Aspose.Css.Model.Type;
using System;

internal sealed class ObjectFitConverter : EnumConverterBase<ObjectFit>
{
    public ObjectFitConverter()
    {
    }

    public override string ToString(ObjectFit value)
    {
        switch (value)
        {
            case ObjectFit.Fill:
            {
                return "fill";
            }

            case ObjectFit.Contain:
            {
                return "contain";
            }

            case ObjectFit.Cover:
            {
                return "cover";
            }

            case ObjectFit.None:
            {
                return "none";
            }

            case ObjectFit.ScaleDown:
            {
                return "scale-down";
            }

            default:
            {
                // Any value outside the five members, such as an integer cast to ObjectFit, throws
                // instead of producing text.
                throw new ArgumentException("Unknown type");
            }
        }
    }

    public override bool TryParse(string text, out ObjectFit result)
    {
        // The text is lowercased before matching, so "Cover" parses to Cover; a null text throws
        // from the ToLower call.
        switch (text.ToLower())
        {
            case "fill":
            {
                result = ObjectFit.Fill;
                break;
            }

            case "contain":
            {
                result = ObjectFit.Contain;
                break;
            }

            case "cover":
            {
                result = ObjectFit.Cover;
                break;
            }

            case "none":
            {
                result = ObjectFit.None;
                break;
            }

            case "scale-down":
            {
                result = ObjectFit.ScaleDown;
                break;
            }

            default:
            {
                // Unknown text throws instead of returning false, so whenever this method returns,
                // it returns true.
                throw new ArgumentException("undefined");
            }
        }

        return true;
    }
}
