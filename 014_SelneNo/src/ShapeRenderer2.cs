/*
 * Renders the item that an element's property references through a url. The property name comes
 * from GetPropertyName. RenderShape resolves the referenced definition and reads its size,
 * orientation, units and reference point. It attaches a new child group to the target group and
 * flattens the shape into path points. Derived classes may add groups in ExpandPathPoints and do
 * the drawing in DrawPathSegments. Finally every group is measured when a measurer is given.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

/// <summary>
/// Defines <see cref="ShapeRenderer2" />
/// </summary>
internal abstract class ShapeRenderer2
{
    protected abstract void DrawPathSegments(PointF[] points, float offsetX, float offsetY, List<TransformMatrix> transforms, float width, float height, float angle, bool autoReverse, float scaleX, float scaleY);

    protected abstract string GetPropertyName();

    protected virtual void ExpandPathPoints(ShapeGroup2 group, PointF[] points, ref List<ShapeGroup2> groups, ref List<TransformMatrix> transforms)
    {
    }

    internal void RenderShape(SvgElement2 element, CompositeShape shape, ShapeGroup2 group, SizeF size, ShapeRenderer renderer, LengthConverter converter, ITextMeasurer measurer)
    {
        string reference = element.Properties[this.GetPropertyName()];
        // A null reference, a non-url value or an id missing from DefinitionsTable ends rendering
        // silently.
        if (reference == null)
        {
            return;
        }

        if (!renderer.IsUrlReference(reference))
        {
            return;
        }

        string id = ShapeRenderer.ExtractReferenceId(reference);
        if (!renderer.GetPathStyleApplier().DefinitionsTable.ContainsKey(id))
        {
            return;
        }

        SvgElement2 definition = renderer.GetPathStyleApplier().DefinitionsTable[id];

        // Width and height default to 3. Given values are parsed as decimal with the invariant
        // culture, so "2.5" parses the same in every locale, and a malformed value throws
        // FormatException.
        float width = 3f;
        if (definition.Properties.ContainsKey(StringDecoder.DecodeString(312813711)))
        {
            width = (float)decimal.Parse(definition.Properties[StringDecoder.DecodeString(312813711)], CultureInfo.InvariantCulture);
        }

        float height = 3f;
        if (definition.Properties.ContainsKey(StringDecoder.DecodeString(312813725)))
        {
            height = (float)decimal.Parse(definition.Properties[StringDecoder.DecodeString(312813725)], CultureInfo.InvariantCulture);
        }

        // The stroke width defaults to 1 and is trimmed before length conversion.
        float strokeWidth = 1f;
        if (element.Properties.ContainsKey(StringDecoder.DecodeString(312812186)))
        {
            strokeWidth = converter.ParseLength(element.Properties[StringDecoder.DecodeString(312812186)].ToString().Trim(), StringDecoder.DecodeString(312514425), element);
        }

        float angle = 0f;
        bool autoReverse = false;
        if (definition.Properties.ContainsKey(StringDecoder.DecodeString(312813736)))
        {
            string orientation = definition.Properties[StringDecoder.DecodeString(312813736)];
            // When lr.prg returns false, the trimmed text is compared with two keywords: one sets
            // autoReverse, the other sets the angle to 90.
            if (!lr.prg(orientation, out angle))
            {
                autoReverse = orientation.Trim() == StringDecoder.DecodeString(312694298);
                if (orientation.Trim() == StringDecoder.DecodeString(312813757))
                {
                    angle = 90f;
                }
            }
        }

        bzq units = default(bzq);
        if (definition.Properties.ContainsKey(StringDecoder.DecodeString(312813634)))
        {
            col.ajxz(definition.Properties[StringDecoder.DecodeString(312813634)], out units);
        }

        List<ShapeGroup2> groups = new List<ShapeGroup2>();
        List<TransformMatrix> transforms = new List<TransformMatrix>();
        // The first group and its transform are always created and attached, even when no path is
        // drawn later.
        ShapeGroup2 markerGroup = new ShapeGroup2();
        markerGroup.SetRenderTransform(new TransformMatrix());
        groups.Add(markerGroup);
        transforms.Add(markerGroup.RenderTransform);
        group.AddChild(markerGroup);

        if (shape.ChildCount() > 0)
        {
            GraphicsPathBuilder builder = new GraphicsPathBuilder();
            shape.__nd0648ff5de115ffec6462e08(builder);
            // Drawing needs a shape with children and a path of more than one point.
            if (builder.GetPath().PathPoints.Length > 1)
            {
                PointF[] points = builder.GetPath().PathPoints;
                // The lists are passed by ref, so an override can add to them or replace them. The
                // base version does nothing.
                this.ExpandPathPoints(group, points, ref groups, ref transforms);

                float refX = 0f;
                float refY = 0f;
                if (definition.Properties.ContainsKey(StringDecoder.DecodeString(312813648)))
                {
                    refX = renderer.GetLengthConverter().ParseLength(definition.Properties[StringDecoder.DecodeString(312813648)].ToString(), StringDecoder.DecodeString(312641105), definition);
                }

                if (definition.Properties.ContainsKey(StringDecoder.DecodeString(312813671)))
                {
                    refY = renderer.GetLengthConverter().ParseLength(definition.Properties[StringDecoder.DecodeString(312813671)].ToString(), StringDecoder.DecodeString(312641129), definition);
                }

                RectangleF viewBox = definition.ParsedProperties.ViewBox;
                float scaleX = viewBox.Width > 0f ? width / viewBox.Width : 1f;
                float scaleY = viewBox.Height > 0f ? height / viewBox.Height : 1f;
                float unitScale = units == default(bzq) ? strokeWidth : 1f;
                // The reference point is passed negated as an offset. Scale is size over viewBox,
                // or 1 for an empty viewBox, times the stroke width when units stayed default.
                // Width 3 over viewBox 6 with stroke 2 gives 1.
                this.DrawPathSegments(points, -refX, -refY, transforms, width, height, angle, autoReverse, unitScale * scaleX, unitScale * scaleY);
            }
        }

        if (measurer != null)
        {
            // Every group is measured, including any that ExpandPathPoints added, with size
            // updated by ref across the calls.
            int count = groups.Count;
            for (int index = 0; index < count; index++)
            {
                measurer.Measure(definition, groups[index], Size.Empty, ref size, true);
            }
        }
    }
}
