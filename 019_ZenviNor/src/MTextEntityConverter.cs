/*
 * Converts CAD MTEXT entities into nodes. When the style's font name resolves and at least one SHX
 * font exists, the text is laid out through MTextLayouter. Otherwise it is outlined with
 * CadTextOutliner, which also answers the point and loop queries.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MTextEntityConverter : EntityRendererBase
{
    private readonly CadTextOutliner outliner = new CadTextOutliner();

    public MTextEntityConverter()
    {
    }

    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.MTEXT;
    }

    public override NodeBase5 Convert(CadEntityBase entity, CadRenderer renderer, TransformEntry transform)
    {
        // GetEntityType reports MTEXT, and an entity of any other class makes this cast throw
        // InvalidCastException.
        CadMText mText = (CadMText)entity;
        string fontName;
        // Short-circuiting tests shxFonts for null before reading its Length.
        if (!TextEntityFactory.TryGetFontName(renderer.GetEldeTix(), mText.TextStyleName, out fontName)
            || renderer.shxFonts == null
            || renderer.shxFonts.Length == 0)
        {
            return outliner.CreateShape(entity, renderer, transform, null);
        }

        return new MTextLayouter().LayoutMText(fontName, mText, renderer, transform);
    }

    public override List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer renderer)
    {
        return outliner.GetOutlinePoints(entity, renderer, null);
    }

    public override List<Vector3D2[]> __nf40ca9cfee52633f85510f72(CadEntityBase entity, CadRenderer renderer)
    {
        return outliner.GetBoundaryLoops(entity, renderer, null);
    }
}
