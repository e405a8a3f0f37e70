/*
 * Matches a document when the format settings of its style equal any settings given to the
 * constructor, using the settings type's Equals through List.Contains.
 */
using System;
using System.Collections.Generic;

internal sealed class ClassFilter : FilterBase
{
    private readonly System.Collections.Generic.List<FormatSettings> formats;

    public ClassFilter(params FormatSettings[] formats)
    {
        this.formats = new System.Collections.Generic.List<FormatSettings>(formats);
    }

    public override bool IsMatch(IDocumentStore document)
    {
        StyleSource style = StyleSource.FromDocument(document);
        return formats.Contains(style.GetFormat().GetSettings());
    }
}
