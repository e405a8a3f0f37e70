/*
 * Resolves the text emphasis color property: it is never constant, and its default is the shared
 * Content value. An unset value resolves to the shape's computed Color, so emphasis follows the
 * text color. Other values go to the base resolver.
 */
using ZenviNor.Extensions;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.Tables;
using ZenviNor.FileFormats.VectorGraphics.Diagram.Primitives;
using ZenviNor.FileFormats.VectorGraphics.Diagram.Shapes;
using ZenviNor.Internal.ExceptionHandling;
using ZenviNor.Internal.Validation;

internal sealed class TextEmphasisStyle : ColorValueResolver
{
    public override string Keyword() => VectorClipArtCore.EllipseShapeName;

    public override CssProperty GetValueType()
    {
        return CssProperty.TextEmphasisColor;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Content;
    }

    public override CodedValue ResolveExpression(IResourceStore im, StyleResolver vgt, string shapeName, ObjectFlagTable vd, CodedValue clipArt, int layerIndex)
    {
        // Null and the Content default both mean unset. For example, a null clipArt yields
        // whatever Color computes for shapeName.
        if (clipArt == null || StyleCatalog.Primitives2.Content == clipArt)
        {
            return vgt.GetComputedValue(im, shapeName, vgt.GetPropertyIndex(CssProperty.Color));
        }

        return base.ResolveExpression(im, vgt, shapeName, vd, clipArt, layerIndex);
    }
}
