/*
 * Accepts a document when HasQualifiedMatch passes and the resolved name equals GetSourceId
 * exactly; the text argument is ignored.
 */
using System;

internal sealed class DescriptorMatcher : QualifiedTypeReference
{
    public override string GetPattern() {
        return ResourceStrings2.GetString(-923276259) + GetSourcePath() + ResourceStrings2.GetString(-923506485) + GetSourceId() + ResourceStrings2.GetString(-923506478);
    }
    public override bool Matches(IDrawingDocument document, string text) {
        if (!HasQualifiedMatch(document))
        {
            return false;
        }
        string version = ResolveQualifiedName(document);
        return GetSourceId().Equals(version);
    }
}
