/*
 * Covers three CAD steps: finding a body's default transform, computing pen widths, and writing
 * lofted surfaces. BodyEntityHandler takes the matrix of the first TransformBlock referenced by a
 * NameProvider2 node and falls back to the base transform. LineWeightCalculator gets a weight from
 * the entity, its layer, the drawing default or a pen table, or uses a polyline width. It then
 * divides that value by plot, zoom and viewport scale and multiplies it by a fixed factor.
 * LoftedSurfaceWriter writes the lofted-surface fields after the common plane-surface fields in a
 * fixed order.
 */
using System.Collections.Generic;

internal sealed class BodyEntityHandler : AcisEntityConverter {
    public override ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName GetEntityType() {
        return ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.BODY;
    }
    /// <summary>
    /// Scans nodes for values whose exact runtime type is NameProvider2; subclasses are skipped
    /// because of the GetType comparison. The first referenced index that exists in nodes and holds
    /// a TransformBlock supplies the matrix. When several providers qualify, Dictionary enumeration
    /// order decides which one wins.
    /// </summary>
    protected override Matrix4 CreateDefaultTransform(Dictionary<int, ValueNode> nodes) {
        foreach (KeyValuePair<int, ValueNode> pair in nodes) {
            if (!(pair.Value.GetType() == typeof(NameProvider2))) {
                continue;
            }
            NameProvider2 provider = (NameProvider2)pair.Value;
            for (int index = 0; index < provider.GetIndices().Count; index++) {
                if (nodes.ContainsKey(provider.GetIndices()[index]) && nodes[provider.GetIndices()[index]] is TransformBlock) {
                    return ((TransformBlock)nodes[provider.GetIndices()[index]]).ComputeMatrix();
                }
            }
        }
        // Reached when no provider references a TransformBlock, including when nodes is empty.
        return base.CreateDefaultTransform(nodes);
    }
}
internal sealed class LineWeightCalculator {
    /// <summary>
    /// Screen visibility with line-weight display off gives 0. A light-weight polyline with a
    /// constant width uses that width scaled by the current transform. Otherwise the weight comes
    /// from ResolveLineWeight, can be replaced by the pen table, and is then scaled.
    /// </summary>
    internal static float GetLineWidth(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer) {
        if (renderer.GetRasterizationOptions() != null && renderer.GetRasterizationOptions().VisibilityMode == ZenviNor.ImageOptions.VisibilityMode.AsScreen && !renderer.GetLineWeightDisplay()) {
            return 0f;
        }
        ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline lwPolyline = entity as ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline;
        // Constant widths at or below this small threshold count as absent and go on to
        // line-weight resolution.
        if (lwPolyline != null && lwPolyline.ConstantWidth > 9.999999747378752e-05) {
            return (float)(lwPolyline.ConstantWidth * GetWidthScale(renderer));
        }
        double lineWeight = ResolveLineWeight(renderer.GetEldeTix(), entity, renderer.IgnoreDefaultLineWeight(), renderer.GetEldeTix().DefaultLineWeight);
        CadRenderer scaleSource;
        if (renderer.GetBounds2() != null) {
            // The color index is 1-based, so index 0 gives -1 and skips the pen table. Only pens 1
            // to 255 (table slots 0 to 254) are looked up.
            short penIndex = (short)(renderer.GetStyles().GetColorIndex() - 1);
            if (penIndex >= 0) {
                if (penIndex < 255) {
                    HeaderReader24 pen = renderer.GetBounds2().PenEntries[penIndex];
                    // A pen's first short is a 1-based reference into LineWeightValues, and 0 or
                    // less keeps the weight from the entity. The text is parsed with the invariant
                    // culture so that a dot separator works in any locale. A non-numeric entry
                    // throws FormatException.
                    if (pen.FirstShort() > 0) {
                        string weightText = renderer.GetBounds2().LineWeightValues[(short)(pen.FirstShort() - 1)];
                        lineWeight = ResolveLineWeight(renderer.GetEldeTix(), entity, renderer.IgnoreDefaultLineWeight(), float.Parse(weightText, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
        }
        // A polyline with no resolved weight draws with its start width instead, scaled like a
        // constant width.
        if (lineWeight == 0d && entity is ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline) {
            return (float)(((ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline)entity).StartWidth * GetWidthScale(renderer));
        }
        if (entity is ZenviNor.FileFormats.Cad.CadObjects.CadLine && renderer.GetPlotSettings().GetScale() != 0f) {
            lineWeight *= renderer.GetPlotSettings().GetScale();
        }
        // When drawing is suppressed, the parent renderer's plot settings and zoom decide the
        // scale; without a parent, this renderer is used.
        scaleSource = renderer.IsDrawingSuppressed() ? renderer.parentRenderer : renderer;
        scaleSource = scaleSource == null ? renderer : scaleSource;
        // Example: weight 0.5, plot scale 2, ShrinkToFit and zoom 0.5 give ComputeScale 2 * 0.5 =
        // 1. Without a viewport the result is 0.5 / 1 * 2.83, about 1.415.
        lineWeight /= ComputeScale(scaleSource.GetPlotSettings().GetScale(), scaleSource.GetZoom(), scaleSource.GetScaleMethod());
        if (renderer.GetViewport() != null) {
            lineWeight /= renderer.GetViewport().GetScale();
        }
        lineWeight *= 2.8299999237060547;
        return (float)lineWeight;
    }
    /// <summary>
    /// Uses the x factor (element [0,0]) of the renderer transform. With a custom plot transform it
    /// uses the plot scale times the view transform's x factor instead. The absolute value keeps a
    /// mirrored view from giving a negative width.
    /// </summary>
    private static double GetWidthScale(CadRenderer renderer) {
        double scale;
        if (renderer.GetPlotSettings().GetCustomTransform() == null) {
            scale = renderer.GetTransform().GetElements()[0, 0];
        } else {
            double plotScale = renderer.GetPlotSettings().GetScale();
            scale = plotScale * ViewTransformBuilder.BuildViewTransform(renderer, true, true, true).GetElements()[0, 0];
        }
        return System.Math.Abs(scale);
    }
    /// <summary>
    /// Points always get the fallback (the drawing default, or 0 when defaults are ignored), and
    /// entities with no layer name get 0. A positive entity weight is used directly. Otherwise,
    /// when the drawing has layers, the layer's weight is used, with -3 meaning the fallback.
    /// Stored weights are in hundredths, so 50 becomes 0.5. If layers exist but the named layer is
    /// missing, the method throws CadException.
    /// </summary>
    internal static float ResolveLineWeight(ZenviNor.FileFormats.Cad.EldeTix image, ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, bool ignoreDefaultWeight, float defaultLineWeight) {
        float fallbackWeight = ignoreDefaultWeight ? 0f : defaultLineWeight;
        if (entity is ZenviNor.FileFormats.Cad.CadObjects.CadPoint) {
            return fallbackWeight;
        }
        float lineWeight = 0f;
        if (entity.LayerName == null) {
            return lineWeight;
        }
        if (entity.LineWeight <= 0 || entity.LineWeight == -1) {
            if (image.GetLayers() == null || image.GetLayers().Count == 0) {
                lineWeight = entity.LineWeight / 100f;
            } else {
                ZenviNor.FileFormats.Cad.CadTables.CadLayerTable layer = image.GetLayers().GetLayer(entity.LayerName);
                if (layer == null) {
                    throw new ZenviNor.CadExceptions.ImageFormats.CadException(string.Format(ResourceStrings2.GetString(-923310755), (object)entity.LayerName));
                }
                if (layer.LineWeight == -3) {
                    lineWeight = fallbackWeight;
                } else {
                    lineWeight = layer.LineWeight / 100f;
                }
            }
        } else {
            lineWeight = entity.LineWeight / 100f;
        }
        return lineWeight;
    }
    /// <summary>
    /// A plot scale within 1e-7 of zero is replaced by 1, which keeps the divisor in GetLineWidth
    /// away from zero. Zoom is applied only in the fit direction: ShrinkToFit with zoom below 1, or
    /// GrowToFit with zoom above 1. Example: plot scale 0 with GrowToFit and zoom 3 gives 3, but
    /// ShrinkToFit with zoom 3 gives 1.
    /// </summary>
    internal static double ComputeScale(double plotScale, double zoom, ZenviNor.FileFormats.Cad.ScaleType scaleMethod) {
        double scale = System.Math.Abs(plotScale) > 1.0000000116860974e-07 ? plotScale : 1d;
        if (scaleMethod == ZenviNor.FileFormats.Cad.ScaleType.ShrinkToFit && zoom < 1d || scaleMethod == ZenviNor.FileFormats.Cad.ScaleType.GrowToFit && zoom > 1d) {
            if (System.Math.Abs(zoom) > 1.0000000116860974e-07) {
                scale *= System.Math.Abs(zoom);
            }
        }
        return scale;
    }
}
internal sealed class LoftedSurfaceWriter : CadPlaneSurfaceWriter {
    /// <summary>
    /// Casts entity to CadLoftedSurface, so any other entity type throws InvalidCastException. The
    /// base fields come first, then a marker under code 100, then each transform value under Cad040
    /// in enumeration order, then the normal type, draft angles, magnitudes and flags. Reordering
    /// these calls changes the written layout.
    /// </summary>
    protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer) {
        ZenviNor.FileFormats.Cad.CadObjects.CadLoftedSurface surface = (ZenviNor.FileFormats.Cad.CadObjects.CadLoftedSurface)entity;
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318828));
        foreach (double value in surface.TransformMatrix) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, value, false);
        }
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, surface.PlaneNormalType);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, surface.StartDraftAngle, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad042, surface.EndDraftAngle, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad043, surface.StartDraftMagnitude, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad044, surface.EndDraftMagnitude, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, surface.ArcLengthParamFlag);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad291, surface.TwistFlag);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad292, surface.AlignDirectionFlag);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad293, surface.SimpleSurfaceFlag);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad294, surface.ClosedSurfaceFlag);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad295, surface.SolidFlag);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad296, surface.RuledSurfaceFlag);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad297, surface.VirtualGuideFlag);
    }
}
