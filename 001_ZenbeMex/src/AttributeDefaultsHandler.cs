/*
 * Adds a fixed pair of default rule entries to the attribute builder, but only when the tree has a
 * child under one particular name; otherwise the builder is left untouched.
 */
using System.Collections.Generic;

internal sealed class AttributeDefaultsHandler : AttributeWriterBase
{
    public AttributeDefaultsHandler()
    {
    }

    protected override void ApplyAttributes(IEditableNameTree tree, AttributeBuilder builder)
    {
        if (((INameTree)tree).FindChild(StringTable.Get(1247037779)) != null)
            builder.AddAttributes((IEnumerable<PropertyValue>)gDefaults);
    }

    /// <summary>
    /// Built once and shared by every handler, so each call adds the same two entries.
    /// </summary>
    private static readonly PropertyBag2 gDefaults = new PropertyBag2(new PropertyValue[]
    {
        new RuleEntry(StringTable.Get(1247618971), (Value2)Value2.TextSymbol121),
        new RuleEntry(StringTable.Get(1247618945), (Value2)Value2.OneScalar)
    });
}
