/*
 * Record style that passes true and '_' to DelimitedRecordBase.
 */
using ZenbeMex.Lists;

internal sealed class UnderscoreNameStyle : DelimitedRecordBase
{
    public UnderscoreNameStyle() : base(true, '_') { }
}
