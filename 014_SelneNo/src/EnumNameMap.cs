/*
 * Converts between the ShapeType members and their names in the string table. It also uses that
 * parsing to set a node's background exclusion from a configuration property. GetName and TryParse
 * share one table key per member, and GetName falls back to a separate key for any other value.
 * ApplyVisibility reads a single property, trims it, parses it, and reduces the result to a
 * boolean: any parsed type other than None excludes the node from the background.
 */
using System;

using Aspose.Rendering;

internal static class EnumNameMap
{
    public static void ApplyVisibility(GarmenixNode node, ConfigNode attributes)
    {
        ShapeType fillType;
        // A missing property leaves the node untouched. A value that is present but unrecognised
        // makes TryParse throw ArgumentException, which propagates from here. The property key is
        // looked up twice, once to test and once to read.
        if (attributes.Properties.ContainsKey(StringTable.GetString(1522936069)) && TryParse(attributes.Properties[StringTable.GetString(1522936069)].ToString().Trim(), out fillType))
        {
            // A property holding the name for None gives false, and any of the sixteen colour
            // names gives true.
            node.ExcludeFromBackground(fillType != ShapeType.None);
        }
    }

    /// <summary>
    /// Return string representation of ShapeType.
    /// </summary>
    /// <param name="type">A type.</param>
    /// <returns>String representation of the type.</returns>
    public static string GetName(ShapeType type)
    {
        // Each listed member returns its own table entry, and these keys are the ones TryParse
        // compares against, so the two methods must be edited together.
        switch (type)
        {
            case ShapeType.Aqua:
            {
                    return StringTable.GetString(1522925787);
            }

            case ShapeType.Black:
            {
                    return StringTable.GetString(1522925774);
            }

            case ShapeType.Blue:
            {
                    return StringTable.GetString(1522925746);
            }

            case ShapeType.Fuchsia:
            {
                    return StringTable.GetString(1522925727);
            }

            case ShapeType.Gray:
            {
                    return StringTable.GetString(1522925698);
            }

            case ShapeType.Green:
            {
                    return StringTable.GetString(1522926448);
            }

            case ShapeType.Lime:
            {
                    return StringTable.GetString(1522926436);
            }

            case ShapeType.Maroon:
            {
                    return StringTable.GetString(1522926417);
            }

            case ShapeType.Navy:
            {
                    return StringTable.GetString(1522926415);
            }

            case ShapeType.Olive:
            {
                    return StringTable.GetString(1522926374);
            }

            case ShapeType.Purple:
            {
                    return StringTable.GetString(1522926361);
            }

            case ShapeType.Red:
            {
                    return StringTable.GetString(1522926345);
            }

            case ShapeType.Silver:
            {
                    return StringTable.GetString(1522926560);
            }

            case ShapeType.Teal:
            {
                    return StringTable.GetString(1522926557);
            }

            case ShapeType.White:
            {
                    return StringTable.GetString(1522926540);
            }

            case ShapeType.Yellow:
            {
                    return StringTable.GetString(1522944625);
            }

            case ShapeType.None:
            {
                    return StringTable.GetString(1522926715);
            }

            default:
            {
                    // Values outside the seventeen listed members, such as an integer cast to
                    // ShapeType, get a distinct fallback string instead of an exception.
                    return StringTable.GetString(1523536501);
            }
        }
    }

    /// <summary>
    /// Try to parse a string as ShapeType.
    /// </summary>
    /// <param name="value">A string to parse.</param>
    /// <param name="type">Parsed value.</param>
    /// <returns>True if parse was successful; an unknown value throws an ArgumentException.</returns>
    public static bool TryParse(string value, out ShapeType type)
    {
        // Input is lower-cased with the current culture and then compared with == (ordinal)
        // against each table entry. A null value throws NullReferenceException here.
        string val = value.ToLower();

        if (val == StringTable.GetString(1522925787))
        {
            type = ShapeType.Aqua;
            return true;
        }

        if (val == StringTable.GetString(1522925774))
        {
            type = ShapeType.Black;
            return true;
        }

        if (val == StringTable.GetString(1522925746))
        {
            type = ShapeType.Blue;
            return true;
        }

        if (val == StringTable.GetString(1522925727))
        {
            type = ShapeType.Fuchsia;
            return true;
        }

        if (val == StringTable.GetString(1522925698))
        {
            type = ShapeType.Gray;
            return true;
        }

        if (val == StringTable.GetString(1522926448))
        {
            type = ShapeType.Green;
            return true;
        }

        if (val == StringTable.GetString(1522926436))
        {
            type = ShapeType.Lime;
            return true;
        }

        if (val == StringTable.GetString(1522926417))
        {
            type = ShapeType.Maroon;
            return true;
        }

        if (val == StringTable.GetString(1522926415))
        {
            type = ShapeType.Navy;
            return true;
        }

        if (val == StringTable.GetString(1522926374))
        {
            type = ShapeType.Olive;
            return true;
        }

        if (val == StringTable.GetString(1522926361))
        {
            type = ShapeType.Purple;
            return true;
        }

        if (val == StringTable.GetString(1522926345))
        {
            type = ShapeType.Red;
            return true;
        }

        if (val == StringTable.GetString(1522926560))
        {
            type = ShapeType.Silver;
            return true;
        }

        if (val == StringTable.GetString(1522926557))
        {
            type = ShapeType.Teal;
            return true;
        }

        if (val == StringTable.GetString(1522926540))
        {
            type = ShapeType.White;
            return true;
        }

        if (val == StringTable.GetString(1522944625))
        {
            type = ShapeType.Yellow;
            return true;
        }

        if (val == StringTable.GetString(1522926715))
        {
            type = ShapeType.None;
            return true;
        }

        // No path returns false. Text that matches none of the seventeen entries throws, so
        // callers have to catch ArgumentException rather than test the result.
        throw new ArgumentException(StringTable.GetString(1523536507));
    }
}
