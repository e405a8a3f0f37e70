/*
 * Maps two enums to and from strings held in a resource table. Each Encode looks up the string for
 * a member, and each TryParse lowercases its input and compares it with the same strings in turn.
 * Both directions use one resource key per member, so a key changed on one side must be changed on
 * the other or round trips break. A member or string that matches nothing makes both methods throw
 * an ArgumentException built from one shared message key.
 */
using System;

internal sealed class ValueNameConverter2 : EnumConverterBase<ShapeKind2>
{
    /// <summary>
    /// Returns the resource string for each of the ten listed members; any other value, such as an
    /// undefined integer cast to the enum, falls out of the switch to the throw below.
    /// </summary>
    public override string Encode(ShapeKind2 l)
    {
        var x = l;
        switch (x)
        {
            case ShapeKind2.Ellipse:
                return ResourceStrings2.GetString(-923524167);

            case ShapeKind2.Rectangle:
                return ResourceStrings2.GetString(-923524212);

            case ShapeKind2.Polyline:
                return ResourceStrings2.GetString(-923357536);

            case ShapeKind2.Path:
                return ResourceStrings2.GetString(-923524193);

            case ShapeKind2.Line:
                return ResourceStrings2.GetString(-923305368);

            case ShapeKind2.Text:
                return ResourceStrings2.GetString(-923524254);

            case ShapeKind2.None:
                return ResourceStrings2.GetString(-923326288);

            case ShapeKind2.Image:
                return ResourceStrings2.GetString(-923524234);

            case ShapeKind2.Arc:
                return ResourceStrings2.GetString(-923524231);

            case ShapeKind2.Polygon:
                return ResourceStrings2.GetString(-923434615);
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string l, out ShapeKind2 u)
    {
        // Only the input is lowercased and the resource strings are compared as stored with
        // ordinal equality, so a match needs the stored string to equal the lowercased input
        // exactly.
        var x = l.ToLower();
        if (x == ResourceStrings2.GetString(-923524167))
        {
            u = ShapeKind2.Ellipse;
        }
        else if (x == ResourceStrings2.GetString(-923524212))
        {
            u = ShapeKind2.Rectangle;
        }
        else if (x == ResourceStrings2.GetString(-923357536))
        {
            u = ShapeKind2.Polyline;
        }
        else if (x == ResourceStrings2.GetString(-923524193))
        {
            u = ShapeKind2.Path;
        }
        else if (x == ResourceStrings2.GetString(-923305368))
        {
            u = ShapeKind2.Line;
        }
        else if (x == ResourceStrings2.GetString(-923524254))
        {
            u = ShapeKind2.Text;
        }
        else if (x == ResourceStrings2.GetString(-923326288))
        {
            u = ShapeKind2.None;
        }
        else if (x == ResourceStrings2.GetString(-923524234))
        {
            u = ShapeKind2.Image;
        }
        else if (x == ResourceStrings2.GetString(-923524231))
        {
            u = ShapeKind2.Arc;
        }
        else if (x == ResourceStrings2.GetString(-923434615))
        {
            u = ShapeKind2.Polygon;
        }
        else
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }

        // Reached only after a match; a failed match throws rather than returning false, so this
        // method never returns false.
        return true;
    }
}

internal sealed class ToggleNameConverter : EnumConverterBase<ToggleKind>
{
    /// <summary>
    /// Follows the same pattern as the shape converter but has two members; any value other than
    /// Off and On throws.
    /// </summary>
    public override string Encode(ToggleKind l)
    {
        switch (l)
        {
            case ToggleKind.Off:
                return ResourceStrings2.GetString(-923524185);

            case ToggleKind.On:
                return ResourceStrings2.GetString(-923524184);
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string l, out ToggleKind u)
    {
        var x = l.ToLower();
        if (x == ResourceStrings2.GetString(-923524185))
        {
            u = ToggleKind.Off;
        }
        else if (x == ResourceStrings2.GetString(-923524184))
        {
            u = ToggleKind.On;
        }
        else
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }

        return true;
    }
}
