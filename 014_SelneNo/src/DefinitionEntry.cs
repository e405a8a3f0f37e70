/*
 * Holds a named document item made of a title, a list of font source descriptors, a settings value
 * and a style. SetName writes the value that GetTitle returns. Only the title and the items have
 * setters.
 */
using System.Collections.Generic;

/// <summary>
/// Defines <see cref="DefinitionEntry" />
/// </summary>
internal sealed class DefinitionEntry : IDocumentItem
{
    private string title;
    private IList<FontSourceDescriptor> items;
    private ModeKind4 settings;
    private FormatHeader2 style;

    public string GetTitle()
    {
        return this.title;
    }

    public void SetName(string value)
    {
        this.title = value;
    }

    public IList<FontSourceDescriptor> GetItems()
    {
        return this.items;
    }

    public void SetItems(IList<FontSourceDescriptor> value)
    {
        this.items = value;
    }

    public ModeKind4 GetSettings()
    {
        return this.settings;
    }

    public FormatHeader2 GetStyle()
    {
        return this.style;
    }
}
