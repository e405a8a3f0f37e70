/*
 * Matches a drawing document when the value derived from its CSS display setting is among the type
 * codes given to the constructor.
 */
using System.Collections.Generic;

internal sealed class ClassTypeFilter : EntityFilterBase
{
    private readonly List<EntityTypeCode2> allowedTypes;

    public ClassTypeFilter(params EntityTypeCode2[] types)
    {
        allowedTypes = new List<EntityTypeCode2>(types);
    }

    public override bool IsMatch(IDrawingDocument document)
    {
        CssStyle style = CssStyle.Create(document);
        return allowedTypes.Contains(style.GetDisplay().athi());
    }
}
