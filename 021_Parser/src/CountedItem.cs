/*
 * Holds an integer count set by its constructor after running the parameterless one.
 */
using GalnoRas.Parser.Data;

internal sealed partial class CountedItem : OperandBase
{
    private int count;
    public CountedItem(int count) : this() { this.count = count; }
}
