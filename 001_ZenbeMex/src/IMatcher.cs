/*
 * Matches a page against shape items and field parts, passing the match out through an out
 * parameter, or against a content source and layout context.
 */
using System.Collections.Generic;

internal interface IMatcher
{
    bool TryMatch(PageLayout2 page, IEnumerable<ShapeItem> items, IReadOnlyCollection<FieldPart> parts, out ShapeItem match);

    bool TryMatch(PageLayout2 page, ContentSource2 source, LayoutContext8 context);
}
