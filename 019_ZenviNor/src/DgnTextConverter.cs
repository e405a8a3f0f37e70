/*
 * Turns DGN text elements into drawable shape groups or, when only extents are wanted, into bounds
 * updates. The public override dispatches on element kind: a multi-string element yields one group
 * with a child per string, each colored from the parent's metadata, while a single string is
 * converted directly. The private overload cleans the text, builds a placement matrix from origin,
 * rotation, multipliers and a measured width ratio, then either widens the bounds provider or
 * returns glyph geometry.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.FileFormats.Dgn.DgnElements;

internal sealed class DgnTextConverter : DgnElementConverter
{
    public override List<DgnElementType> SupportedTypes() => new List<DgnElementType>(1) { DgnElementType.Text };

    public override ShapeGroup CreateElementGraphic(DgnDrawableEntityBase element, DgnBoundsProvider _data, bool renderUnits)
    {
        ShapeGroup group = null;
        if (element is DgnMultiTextElement)
        {
            DgnMultiTextElement dgnMultiTextElement = (DgnMultiTextElement)element;
            group = new ShapeGroup();
            foreach (DgnTextElement @string in dgnMultiTextElement.Strings)
            {
                // Children can be null, for empty text or bounds-only mode, and are passed to
                // AddChild exactly as returned.
                group.AddChild(CreateElementGraphic(@string, _data, dgnMultiTextElement, renderUnits));
            }
        }
        else if (element is DgnTextElement)
        {
            group = CreateElementGraphic((DgnTextElement)element, _data, null, renderUnits);
        }

        // Stays null when the element is neither text kind.
        return group;
    }

    private ShapeGroup CreateElementGraphic(DgnTextElement element, DgnBoundsProvider _data, DgnMultiTextElement parent, bool renderUnits)
    {
        string text;
        TextFont2 font;
        Matrix4 transf;
        // Strings inside a multi-string element take their color from the parent's metadata rather
        // than their own.
        ArgbColor3 color = DgnStyleHelper.ResolveDrawColor(parent == null ? element.Metadata.fuak() : parent.Metadata.fuak(), _data);
        text = TextHelpers2.envc(element.Text);
        text = text.Replace('É', '*').Replace('È', '*').Replace('Ø', '*').Replace('^', '°');
        // Text that is empty after cleaning yields no graphic, and in bounds-only mode it adds
        // nothing to the extents.
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        Matrix4 baseTransform = ComputeTransform(_data);
        // A quaternion rotation, when present, takes precedence over the plain Rotation angle.
        double rotation = ((element.QuaternionRotations == null) ? element.Rotation : element.QuaternionRotations.fujv());
        font = new TextFont2(6f, FontStyle3.Regular, TextGeometryHelper.ResolveTextFormat(_data, ResourceStrings2.GetString(-923310933), text));
        float measuredWidth = TextLayoutHelper.MeasureRuns(_data, font, font, text, 6f);
        // Four units per character divided by the width measured at size 6; for example, 10
        // characters measuring 20 give 2.
        float widthScale = (float)(4 * text.Length / measuredWidth);
        transf = (((Matrix4.Translation(1.0, -1.0, 1.0) * baseTransform) * Matrix4.Scaling(element.Origin.X - element.TextSize.Height / 5f, element.Origin.Y, element.Origin.Z)) * Matrix4.RotationZ(rotation)) * Matrix4.Translation(element.LengthMultiplier, element.HeightMultiplier, 1.0) * Matrix4.Translation(widthScale, 1.0, 1.0);
        if (renderUnits)
        {
            List<Vector3D2> list = TextGeometryHelper.ccnq(_data, ResourceStrings2.GetString(-923310933), text, 6.0, false, transf);
            _data.ExpandBounds(list);
            // In bounds-only mode the text outline points widen the provider's extents and no
            // graphic is returned.
            return null;
        }

        return TextGeometryHelper.ccnp(_data, new TransformEntry(color, 0f), ResourceStrings2.GetString(-923310933), text, 6.0, transf, false);
    }
}
