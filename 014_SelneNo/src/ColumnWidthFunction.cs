/*
 * Describes a single, non-aggregate column width property resolved through a one-entry keyword map
 * shared by all instances through the static field.
 */
using System.Runtime.CompilerServices;

internal sealed class ColumnWidthFunction : TokenResolver
{
    static NamedDictionary<ValueCodeBase> entries;

    static ColumnWidthFunction()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        // The only keyword maps to auad, the same value ReturnType reports.
        entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
    }
    
    public ColumnWidthFunction()
    {
    }

    public override string FunctionName()
    {
        return StringTable.GetString(1522947630);
    }

    public override CssProperty2 Category()
    {
        return CssProperty2.ColumnWidth;
    }

    public override bool IsAggregate()
    {
        return false;
    }

    public override ValueCodeBase ReturnType()
    {
        return CssValues.CssValueSet.auad;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }
}
