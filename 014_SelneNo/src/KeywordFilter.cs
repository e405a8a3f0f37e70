using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Matches a document's qualified name against the category text as a whole word. The constructor
/// marks the filter plain only when the category lacks a certain decoded substring. Non-plain
/// filters and documents without a qualified name never match, and case sensitivity follows a flag
/// reached through the owner chain.
/// </summary>
internal sealed class KeywordFilter : NamespacedNameBase
{
    private bool isPlainKeyword;

    public KeywordFilter(string name, string keyword) : base(name, StringDecoder.DecodeString(312676355), keyword)
    {
        isPlainKeyword = GetCategory().IndexOf(StringDecoder.DecodeString(312691584)) == -1;
    }

    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore document, string value)
    {
        if (!isPlainKeyword)
        {
            return false;
        }

        if (!HasQualifiedName(document))
        {
            return false;
        }

        int position;
        string name, category;
        int categoryLength;
        StringComparison comparison = GetOwner().sgx().aafo().cshf().__n9ceed59e8fe4b41362a23420().cqin()
            ? StringComparison.Ordinal
            : StringComparison.OrdinalIgnoreCase;
        name = ResolveQualifiedName(document);
        category = GetCategory();
        int nameLength = name.Length;
        categoryLength = category.Length;
        position = name.IndexOf(category, comparison);
        while (position != -1)
        {
            // A hit counts only when each side is the end of the name or a separator character, so
            // category "red" matches "dark red" but not "redwood".
            if (position == 0 || char.IsSeparator(name[position - 1]))
            {
                if (position + categoryLength == nameLength || char.IsSeparator(name[position + categoryLength]))
                {
                    return true;
                }
            }

            // Resumes one character after the hit, so overlapping occurrences are also tried.
            position = name.IndexOf(category, position + 1, comparison);
        }

        return false;
    }

    [SpecialName]
    public override string GetLabel()
    {
        return StringDecoder.DecodeString(312690100) + GetCategory();
    }

    [SpecialName]
    public override short GetVersion()
    {
        return 9;
    }
}
