/*
 * Describes a single, non-aggregate counter increment property and turns a chain of nodes into a
 * list of values, with a one-entry keyword map built statically.
 */
using System.Runtime.CompilerServices;

internal sealed class CounterIncrementFunction : TokenResolver
{
    static NamedDictionary<ValueCodeBase> entries;
    
    static CounterIncrementFunction()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
    }
    
    public CounterIncrementFunction()
    {
    }

    public override string FunctionName()
    {
        return StringTable.GetString(1522937481);
    }

    public override CssProperty2 Category()
    {
        return CssProperty2.CounterIncrement;
    }

    public override bool IsAggregate()
    {
        return false;
    }
    
    public override ValueCodeBase ReturnType()
    {
        return CssValues.CssValueSet.auae;
    }
    
    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }
    
    public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
    {
        // Walks down first-child links only, so siblings are never visited; a null node yields an
        // empty list.
        var current = node;
        var valueExpression = new ValueList();
        for (; current != null; current = current.GetFirstChild())
        {
            switch (current.GetDepth())
            {
                // Depth 12 returns atzb at once, dropping any values already gathered.
                case 12:
                    return CssValues.CssValueSet.atzb;
                case 35:
                {
                    // A label found in the keyword map also ends the walk, returning auae; other
                    // labels become text values appended to the list.
                    if (this.GetEntries().Get(current.GetLabel()) != null)
                    {
                        return CssValues.CssValueSet.auae;
                    }
                    var enzValue = TextValue.CreateWithCode(current.GetLabel());
                    valueExpression.ckhk(enzValue);
                    break;
                }
                case 13:
                {
                    // Depth 13 appends an indexed value built from the node's index and 1.
                    var enzValue = new IndexedValue2(current.GetIndex(), 1);
                    valueExpression.ckhk(enzValue);
                    break;
                }
                default:
                    // Any other depth throws, so the chain may hold only depths 12, 35 and 13.
                    throw ErrorFactory.azbe(current.GetDepth());
            }
        }
        return valueExpression;
    }
}
