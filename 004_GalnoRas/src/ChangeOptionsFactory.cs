/*
 * Builds change-style objects for a comparison change type. ForKind returns a CellComparisonItem.
 * ForKindText and ForKindFull return a ChangeBuilder whose text is set before the type is written.
 * ForKindFull then copies style from the template's source object onto the new builder's source.
 */
using System;


internal sealed class ChangeOptionsFactory : IChangeBuilder
{
	public ParagraphStyleBase ForKind(GalnoRas.Comparison.Options.ChangeType type)
    {
        var context = new CellComparisonItem();
        context.WriteChangeType(type);
        return context;
    }

    public StyleBase2 ForKindText(GalnoRas.Comparison.Options.ChangeType type, string text)
    {
        var context = new ChangeBuilder();
        context.SetText(text);
        context.WriteChangeType(type);
        return context;
    }

    public StyleBase2 ForKindFull(GalnoRas.Comparison.Options.ChangeType type, string text, StyleBase2 style)
    {
        var context = new ChangeBuilder();
        context.SetText(text);
        context.WriteChangeType(type);
        object source = context.ReadSource();
        object template = style.ReadSource();
        ChangeStyler.CopyObjectStyle(source, template);
        return context;
    }
}
