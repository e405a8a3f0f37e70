/*
 * Maps each DiagramType value to its fixed markup name and throws for any other value.
 */
using System;

namespace ZenbeMex.Markup.Activation;

internal sealed class DiagramTypeConverter
{
    public static string ToMarkupName(DiagramType type)
    {
        switch (type)
        {
            case DiagramType.Group:
            {
                return "group";
            }
            case DiagramType.Canvas:
            {
                return "canvas";
            }
            // A multi-word member maps to a shortened camelCase name: OrganizationalChart gives
            // "orgChart".
            case DiagramType.OrganizationalChart:
            {
                return "orgChart";
            }
            case DiagramType.Radial:
            {
                return "radial";
            }
            case DiagramType.Cycle:
            {
                return "cycle";
            }
            case DiagramType.Pyramid:
            {
                return "pyramid";
            }
            case DiagramType.Venn:
            {
                // This name starts with a capital letter, unlike the rest, and the text is
                // returned exactly as written.
                return "Venn";
            }
            case DiagramType.Target:
            {
                return "target";
            }
        }
        // Reached only for values outside the eight cases, such as an integer cast to DiagramType.
        throw new ArgumentOutOfRangeException("type");
    }
}
