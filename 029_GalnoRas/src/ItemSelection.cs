/*
 * Represents a named item that carries a declaration list and an inversion flag fixed at
 * construction, and it rejects names that fail identifier validation. Both text forms take the
 * label from the base class. The debugger form shows how many declarations there are, while
 * ToString writes them out as CSS text with fixed settings.
 */
using System;

internal sealed class ItemSelection : NamedItem
{
    private DeclarationList items;
    private readonly bool isInverted;

    internal ItemSelection(StringSlice source, LayoutNode2 node, string name, bool option, bool isInverted, DeclarationList items)
        : base(source, node, name, option)
    {
        // The name is checked before any field is set. The validator's result converts to bool,
        // and its text becomes the exception message, reported under the parameter name
        // "extension".
        OptionalText2 validation = IdentifierValidator.ValidateIdentifier(name);
        if (!(bool)validation)
            throw new ArgumentException(validation.GetText(), "extension");
        this.isInverted = isInverted;
        this.items = items;
    }

    /// <exclude />
    public DeclarationList Items
    {
        get
        {
            return items;
        }
        set
        {
            items = value;
        }
    }

    /// <exclude />
    public bool IsInverted
    {
        get
        {
            return isInverted;
        }
    }

    private string GetDebuggerDisplay()
    {
        return string.Format("Representation: {0}, FileExtension = {1}, Id = {2}",
            GetLabel(), items == null ? "null" : items.Count.ToString(), isInverted ? "True" : string.Empty);
    }

    /// <exclude />
    public override string ToString()
    {
        // Precise output and the enabled flag are turned off and double quotes are chosen before
        // the declarations are written; an empty declaration sequence adds no text.
        RenderSettings settings = new RenderSettings();
        settings.SetIsPrecise(false);
        settings.SetIsEnabled(false);
        settings.SetPageFilter(QuoteStyle.DoubleQuote);
        RenderSettings settings1 = settings;

        // The closing suffix appears only when IsOptional returns false.
        return string.Format("Representation: {0} Id: {1} IsCaseSensitive: {2}{3}",
            GetLabel(), EnumerableExtensions.IsEmptySequence<ICssNode>(items) ? string.Empty : " " + items.ToCssText(settings1), 
            isInverted ? "True" : string.Empty, IsOptional() ? string.Empty : " (Value is a not singleton)");
    }
}
