/*
 * Picks a theme border colour and shade for a shape or connector, then writes style scopes and
 * references through the helper's style writer. UpdateShapeBorderColor chooses a scheme name
 * ("tx1", "bg1" or "bg2") and a shade ("bf" or "50") from the shape's style kind, the theme type
 * and the kind of its topmost enclosing shape. It opens a writer scope named "scheme-shade" and
 * hands the bare scheme name to ShapePropertiesWriter and UpdateFillColor. UpdateFillColor opens
 * and ends its own nested scope, but the outer scope is still open when UpdateShapeBorderColor
 * returns. UpdateGroupShapeProperty calls the writer's CloseScope.
 */
namespace ZenbeMex.Drawing.Core
{
    internal static class JThemeDrawingHelper
    {
        internal static void UpdateShapeBorderColor(ShapeBase sb, ISmlDrawingHelper helper)
        {
            string defaultBorderThemeColor;
            bool light;

            IShapeStyleSource st = sb.GetShapeStyle();
            ShapeStyleKind type = st.Kind;
            // Only the Shape and Connector kinds are handled; every other kind falls through to
            // the ArgumentException below.
            switch (type)
            {
                case ShapeStyleKind.Shape:
                case ShapeStyleKind.Connector:
                    defaultBorderThemeColor = "tx1";
                    string defaultThemeShade = "bf";

                    // light is true only when the helper reports the Dark1 theme type.
                    light = helper.GetThemeType() == ThemeType.Dark1;
                    ShapeBase topShape = TopLevelTheme(sb);
                    // When no top-level shape is found, the shape's own kind is used in its place.
                    ShapeStyleKind topType = topShape?.GetShapeStyle().Kind ?? type;
                    // Only a connector reaches this branch, so a connector always gets shade "50",
                    // e.g. "bg1-50" under Dark1.
                    if (type != ShapeStyleKind.Shape)
                    {
                        defaultThemeShade = "50";
                        defaultBorderThemeColor = light ? "bg1" : "bg2";
                    }
                    // A shape nested under a top-level line or connector takes bg1 or bg2 but
                    // keeps shade "bf", e.g. "bg2-bf" when the theme is not Dark1; otherwise a
                    // plain shape stays "tx1-bf".
                    if (topType == ShapeStyleKind.Line || topType == ShapeStyleKind.Connector)
                    {
                        defaultBorderThemeColor = light ? "bg1" : "bg2";
                    }
                    string borderColor = string.Format("{0}-{1}", defaultBorderThemeColor, defaultThemeShade);
                    // The cast succeeds only if the style source for these kinds is a ShapeStyle.
                    ShapeStyle style = (ShapeStyle)st;
                    IStyleWriter writer = helper.GetStyleWriter();
                    writer.BeginScope(borderColor);
                    if (type == ShapeStyleKind.Connector)
                    {
                        // Only connectors get this extra attribute, whose default value depends on
                        // the kind and the light flag.
                        writer.WriteAttribute(StringTable.Get(-613360092), DefaultStyleValues.Get(ShapeStyleKind.Connector, light));
                    }
                    ShapePropertiesWriter.Write(defaultBorderThemeColor, style, helper);
                    UpdateFillColor(defaultBorderThemeColor, style, helper);
                    return;
            }
            throw new System.ArgumentException(StringTable.Get(-613060411));
        }

        internal static void UpdateGroupShapeProperty(ISmlDrawingHelper helper)
        {
            helper.GetStyleWriter().CloseScope();
        }

        /// <summary>
        /// Returns the top-level shape that contains the given shape, or null if it is not inside a shape.
        /// </summary>
        /// <param name="sb">The shape.</param>
        /// <returns>The top shape.</returns>
        private static Drawing.ShapeBase TopLevelTheme(ShapeBase sb)
        {
            if (sb.IsTopLevel)
            {
                return sb;
            }
            // Climbs while the parent is a Shape or GroupShape, and returns null if a parent of
            // another type comes before any top-level shape.
            if (sb.ParentNode.NodeType != NodeType.Shape && sb.ParentNode.NodeType != NodeType.GroupShape)
            {
                return null;
            }

            // The recursion depth equals the nesting depth of the shape.
            return TopLevelTheme((Drawing.ShapeBase)sb.ParentNode);
        }

        internal static void UpdateFillColor(string colorScheme, IShapeStyle style, ISmlDrawingHelper helper)
        {
            IStyleWriter groupHelper = helper.GetStyleWriter();

            // The scope name is built from a format string filled with the scheme name.
            string themeTint = string.Format(StringTable.Get(-613360108), colorScheme);

            groupHelper.BeginScope(themeTint);

            // The style-index pair is written only for the Connector and Shape kinds, and its
            // second value is always Subtle.
            if (style.Kind == ShapeStyleKind.Connector || style.Kind == ShapeStyleKind.Shape)
            {
                groupHelper.WriteAttributePair(StringTable.Get(-613413430), DrawingValueConverter.Convert(((ShapeStyle)style).GetStyleIndex()), DrawingValueConverter.Convert(StyleMatrixIndex.Subtle));
            }
            FillReferenceWriter.Write(style.GetFillReference(), helper);
            LineReferenceWriter.Write(style.GetLineReference(), helper, false);
            EffectReferenceWriter.Write(style.GetEffectReference(), helper, false);
            FontReferenceWriter.Write(style.GetFontReference(), helper, false);
            TextStyleWriter.Write(style.GetTextStyle(), helper);

            // Ends the nested scope under the same name it was opened with.
            groupHelper.EndScope(themeTint);
        }
    }
}
