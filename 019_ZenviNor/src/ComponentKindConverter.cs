/*
 * Converts ComponentKind3 values to lower-case names and back. Encode maps each of the ten listed
 * members to one fixed name, and TryParse maps those same names back, so Encode followed by
 * TryParse returns the original value.
 */
using System;

internal sealed class ComponentKindConverter : EnumConverterBase<ComponentKind3>
{
    /// <summary>
    /// A value outside the ten listed members, such as an integer cast to the enum, reaches the
    /// default branch and throws ArgumentException.
    /// </summary>
    public override string Encode(ComponentKind3 value)
    {
        switch (value)
        {
            case ComponentKind3.MiterClipped:
                return "miterclipped";
            case ComponentKind3.Arcs:
                return "arcs";
            case ComponentKind3.Bevel:
                return "bevel";
            case ComponentKind3.Miter:
                return "miter";
            case ComponentKind3.MiterAdaptive:
                return "miteradaptive";
            case ComponentKind3.SqrAdaptive:
                return "sqradaptive";
            case ComponentKind3.Square:
                return "square";
            case ComponentKind3.MiterRound:
                return "miterround";
            case ComponentKind3.Round:
                return "round";
            case ComponentKind3.SqrRound:
                // SqrRound encodes as "sqround", and TryParse accepts that same spelling, so the
                // pair still round-trips.
                return "sqround";
            default:
                throw (new ArgumentException("value"));
        }
    }

    public override bool TryParse(string text, out ComponentKind3 result)
    {
        // Lower-casing the input makes matching case-insensitive, so "Miter" and "MITER" both
        // parse; text must not be null, since ToLower is called on it directly.
        string lowered = text.ToLower();
        switch (lowered)
        {
            case "miterclipped":
                result = ComponentKind3.MiterClipped;
                return true;
            case "arcs":
                result = ComponentKind3.Arcs;
                return true;
            case "bevel":
                result = ComponentKind3.Bevel;
                return true;
            case "miter":
                result = ComponentKind3.Miter;
                return true;
            case "miteradaptive":
                result = ComponentKind3.MiterAdaptive;
                return true;
            case "sqradaptive":
                result = ComponentKind3.SqrAdaptive;
                return true;
            case "square":
                result = ComponentKind3.Square;
                return true;
            case "miterround":
                result = ComponentKind3.MiterRound;
                return true;
            case "round":
                result = ComponentKind3.Round;
                return true;
            case "sqround":
                result = ComponentKind3.SqrRound;
                return true;
            // An unknown name returns false.
            default:
                // result is set to the enum's default value because an out parameter must be
                // assigned on every path.
                result = default(ComponentKind3);
                return false;
        }
    }
}
