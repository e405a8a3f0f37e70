using System;

/// <summary>
/// Matches when the document name, upper-cased invariantly, equals a resource string, and the
/// document also has a non-empty value under a second resource key.
/// </summary>
internal sealed class FormatHandler8 : NamedObject
{
    public override bool Matches(IDrawingDocument document, string value)
    {
        if (document.GetName().ToUpperInvariant().Equals(ResourceStrings2.GetString(-923306869)) && document.Contains(ResourceStrings2.GetString(-923391816)) && !string.IsNullOrEmpty(document.GetValue(ResourceStrings2.GetString(-923391816))))
        {
            return true;
        }

        return false;
    }
}
