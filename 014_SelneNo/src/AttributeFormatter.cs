/*
 * Builds text for attributes, rectangles and 2D transforms and appends it to a StringBuilder. Each
 * fragment is a name and value placed around separator strings taken from StringTable, or a
 * StringTable format string filled with numbers. Each Append method first calls
 * EnsureTrailingSpace and then adds the fragment plus one space. As a result, consecutive
 * fragments are separated by a single space, and a builder that already ends in a space gets no
 * second one.
 */
using System.Collections;
using System.Drawing;
using System.Text;

[Opaque]
internal static class AttributeFormatter
{
    [Opaque]
    public static bool TryGetString(IDictionary attributes, string key, out string value)
    {
        // value stays null when the dictionary is null or lacks the key, so the return value is
        // true only when the key was found.
        value = null;
        if (attributes != null && attributes.Contains(key))
        {
            value = attributes[key].ToString();
        }

        return value != null;
    }

    [Opaque]
    public static StringBuilder AppendAttribute(StringBuilder builder, string name, object value)
    {
        EnsureTrailingSpace(builder);
        return builder.Append(FormatAttribute(name, value.ToString())).Append(' ');
    }

    public static string FormatAttribute(string name, string value)
    {
        // Puts the name and the value between two fixed separator strings looked up from
        // StringTable.
        return name + StringTable.GetString(1522945210) + value + StringTable.GetString(1522944746);
    }

    [Opaque]
    public static StringBuilder AppendRectangle(StringBuilder builder, PointF topLeft, PointF bottomRight)
    {
        // FromLTRB turns the corners into location and size; corners (1,2) and (4,6) give location
        // (1,2), width 3 and height 4.
        return AppendRectangle(builder, RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y));
    }

    [Opaque]
    public static StringBuilder AppendRectangle(StringBuilder builder, RectangleF rectangle)
    {
        EnsureTrailingSpace(builder);
        return builder.Append(FormatRectangle(rectangle)).Append(' ');
    }

    public static string FormatRectangle(RectangleF rectangle)
    {
        // The format string receives X, Y, Width and Height in that order.
        return string.Format(
            StringTable.GetString(1522571152),
            new object[] { rectangle.Location.X, rectangle.Location.Y, rectangle.Width, rectangle.Height });
    }

    [Opaque]
    public static StringBuilder AppendTransform(StringBuilder builder, Transform2D transform, string name)
    {
        // A null transform leaves the builder untouched, with no trailing space added.
        if (!(transform == null))
        {
            return AppendAttribute(builder, name, FormatTransformValues(transform));
        }

        return builder;
    }

    public static string FormatTransform(Transform2D transform, string name)
    {
        return FormatAttribute(name, FormatTransformValues(transform));
    }

    public static string FormatTransformValues(Transform2D transform)
    {
        // The six matrix values go to the format string in the order ScaleX, ShearY, ShearX,
        // ScaleY, OffsetX, OffsetY.
        return string.Format(
            StringTable.GetString(1522570857),
            new object[] { transform.ScaleX, transform.ShearY, transform.ShearX, transform.ScaleY, transform.OffsetX, transform.OffsetY });
    }

    [Opaque]
    public static StringBuilder EnsureTrailingSpace(StringBuilder builder)
    {
        int last = builder.Length - 1;
        // last < 0 covers an empty builder, which also receives a leading space; "a" becomes "a ",
        // while "a " is left as it is.
        if (last < 0 || builder[last] != ' ')
        {
            builder.Append(' ');
        }

        return builder;
    }
}
