/*
 * Builds a pattern-filled symbol for a node by resolving the attribute named by the subclass's
 * ReferenceKey to a layout node through the renderer's styler. It reads scale, angle, offset and
 * type settings from that layout and from the node. It then attaches a fresh element under parent
 * and records the outline of group as points. Subclasses can add segments through ExpandSegments
 * and draw into the collected transforms through RenderGeometry, after which each element is
 * passed to output when one is given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal abstract class SymbolBuilderBase
{
    protected abstract void RenderGeometry(Offset2D[] points, float offsetX, float offsetY, List<Transform2> paths, float patternScale, float hatchAngle, float hatchAngleOffset, bool useOffsetText, float scale);
    protected abstract string ReferenceKey();
    /// <summary>
    /// The default adds nothing. Overrides may append nodes to elements and their transforms to
    /// paths; both lists are passed by ref, so an override can also replace them.
    /// </summary>
    protected virtual void ExpandSegments(VisitableNode2 parent, Offset2D[] points, ref List<VisitableNode2> elements, ref List<Transform2> paths)
    { }
    internal void BuildSymbol(ConfigNode2 node, ShapeGroup group, VisitableNode2 parent, FloatPoint position, SvgElementRenderer renderer, UnitConverter6 converter, IRenderer output)
    {
        ConfigNode2 layout;
        VisitableNode2 bitmap;
        string layoutName = (string)node.GetAttributes()[ReferenceKey()];
        // A null attribute value ends the call with nothing built or rendered.
        if (layoutName == null)
            return;
        if (renderer.IsReference(layoutName))
        {
            List<VisitableNode2> elements;
            string name = renderer.ExtractId(layoutName);
            // Only a reference whose id the styler can look up goes on; otherwise nothing is
            // built.
            if (renderer.GetStyler().eyol().cctl(name))
            {
                layout = renderer.GetStyler().eyol()[name];
                float patternScale = 3.0f;
                // Without the attribute the value stays 3. With it, decimal.Parse uses the
                // invariant culture, so "1.5" reads the same under any locale, and malformed text
                // throws.
                if (layout.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768075)))
                    patternScale = (float)(float)decimal.Parse((string)layout.GetAttributes()[ResourceStrings2.GetString(-922768075)], (IFormatProvider)CultureInfo.InvariantCulture);
                float hatchAngle = 3.0f;
                if (layout.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768125)))
                    hatchAngle = (float)(float)decimal.Parse((string)layout.GetAttributes()[ResourceStrings2.GetString(-922768125)], (IFormatProvider)CultureInfo.InvariantCulture);
                float hatchScale = 1f;
                // Unlike the other settings, this scale comes from the node rather than the layout
                // and is converted to points; it defaults to 1.
                if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769241)))
                    hatchScale = (float)converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-922769241)].ToString().Trim(), ResourceStrings2.GetString(-923692230), node);
                float hatchAngleOffset = 0.0f;
                bool useOffsetText = false;
                if (layout.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768112)))
                {
                    string text = (string)layout.GetAttributes()[ResourceStrings2.GetString(-922768112)];
                    // When the text is not an angle, useOffsetText becomes true only if the
                    // trimmed text equals one fixed string.
                    if (!AngleParser.TryParseAngle(text, out hatchAngleOffset))
                    {
                        useOffsetText = (text.Trim() == ResourceStrings2.GetString(-923524676));
                    }
                }
                Orientation3 patType = Orientation3.cbic;
                if (layout.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922767645)))
                {
                    FlagTextConverter.TryParse((string)layout.GetAttributes()[ResourceStrings2.GetString(-922767645)], out patType);
                }
                elements = new List<VisitableNode2>();
                List<Transform2> paths = new List<Transform2>();
                // This element is created and attached to parent even when group is empty or
                // yields fewer than two points, so an empty element still reaches output.
                bitmap = new VisitableNode2();
                bitmap.SetCurrent(new Transform2());
                elements.Add(bitmap);
                paths.Add(bitmap.GetCurrent());
                parent.AddChild(bitmap);
                if (group.ChildCount() > 0)
                {
                    PathRecorder2 area = new PathRecorder2();
                    group.Visit(area);
                    // At least two recorded points are needed before any geometry is expanded or
                    // drawn.
                    if (area.GetRecorder().ehpw().Length > 1)
                    {
                        Offset2D[] points = area.GetRecorder().ehpw();
                        ExpandSegments(parent, points, ref elements, ref paths);
                        double offsetPointX = 0, offsetPointY = 0;
                        if (layout.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922767631)))
                            offsetPointX = renderer.GetValueParser().ToPoints(layout.GetAttributes()[ResourceStrings2.GetString(-922767631)].ToString(), ResourceStrings2.GetString(-923320733), layout);
                        if (layout.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922767674)))
                            offsetPointY = renderer.GetValueParser().ToPoints(layout.GetAttributes()[ResourceStrings2.GetString(-922767674)].ToString(), ResourceStrings2.GetString(-923301314), layout);
                        // The node's scale applies only to the cbic type. For example, a
                        // hatchScale of 2 gives 2 for cbic and 1 for any other type.
                        float patScale = patType == Orientation3.cbic ? hatchScale : 1f;
                        // The layout offsets are negated, so an offset of 5 points shifts the
                        // geometry by -5.
                        RenderGeometry(points, (float)-offsetPointX, (float)-offsetPointY, paths, patternScale, hatchAngle, hatchAngleOffset, useOffsetText, patScale);
                    }
                }
                if (output != null)
                {
                    // position is passed by ref, so each Render call can move it for the next
                    // element; if output is null, the elements stay attached but nothing is
                    // rendered.
                    for (int i = 0; i < elements.Count; i++)
                    {
                        output.Render(layout, elements[i], PixelPoint.Empty, ref position);
                    }
                }
            }
        }
    }
}
