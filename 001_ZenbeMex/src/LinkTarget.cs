/*
 * Holds nine string values, each behind a getter and setter method pair that reads or writes its
 * field directly. The constructor sets prefix and suffix to the same looked-up string; the other
 * seven fields begin as null.
 */
#pragma warning disable
using ZenbeMex;
using ZenbeMex.Shaping;
using ZenbeMex.Layout;
using ZenbeMex.Themes;

internal sealed class LinkTarget : LabelValuePair
{
    internal LinkTarget()
    {
        // Prefix and suffix share one default, so a caller that changes only one leaves the other
        // at the default.
        this.prefix = StringTable2.Lookup(-2076293839);
        this.suffix = StringTable2.Lookup(-2076293839);
    }

    #region Properties

    internal string Name()
    {
        return this.name;
    }

    internal void Name(string value)
    {
        this.name = value;
    }

    internal string Target()
    {
        return this.target;
    }

    internal void Target(string value)
    {
        this.target = value;
    }

    internal string Text()
    {
        return this.text;
    }

    internal void Text(string value)
    {
        this.text = value;
    }

    internal string Tooltip()
    {
        return this.tooltip;
    }

    internal void Tooltip(string value)
    {
        this.tooltip = value;
    }

    internal string Anchor()
    {
        return this.anchor;
    }

    internal void Anchor(string value)
    {
        this.anchor = value;
    }

    internal string Prefix()
    {
        return this.prefix;
    }

    internal void Prefix(string value)
    {
        this.prefix = value;
    }

    internal string Suffix()
    {
        return this.suffix;
    }

    internal void Suffix(string value)
    {
        this.suffix = value;
    }

    internal string Label()
    {
        return this.label;
    }

    internal void Label(string value)
    {
        this.label = value;
    }

    internal string Description()
    {
        return this.description;
    }

    internal void Description(string value)
    {
        this.description = value;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Setters store values unchanged, so null or empty strings pass straight through to the
    /// getters. Only prefix and suffix have a value before any setter is called.
    /// </summary>
    string name;
    string target;
    string text;
    string tooltip;
    string anchor;
    string prefix;
    string suffix;
    string label;
    string description;

    #endregion
}
#pragma warning restore
