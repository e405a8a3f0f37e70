/*
 * Adds href and media strings to NamedBase; IsEnabled depends only on media, and GetRule gives
 * EntityKind.None unless a subclass overrides it.
 */
using System.Runtime.CompilerServices;

[Label]
internal abstract class LinkedNamedElement : NamedBase, IStyleSheetPart, CadNamedObject
{
    private string href;

    private string media;

    protected LinkedNamedElement()
    {
    }

    [SpecialName]
    public string GetHref()
    {
        return href;
    }

    [SpecialName]
    public void SetHref(string value)
    {
        href = value;
    }

    [SpecialName]
    public string GetMedia()
    {
        return media;
    }

    [SpecialName]
    public void SetMedia(string value)
    {
        media = value;
    }

    [SpecialName]
    public bool IsEnabled()
    {
        // Null or empty media gives false; any other text, such as screen, gives true.
        return !string.IsNullOrEmpty(GetMedia());
    }

    [SpecialName]
    public virtual EntityKind GetRule()
    {
        return EntityKind.None;
    }
}
