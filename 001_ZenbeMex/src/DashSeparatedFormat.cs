/*
 * Makes a delimited record format that passes false and a dash character to DelimitedRecordBase.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

internal sealed class DashSeparatedFormat : DelimitedRecordBase
{
    public DashSeparatedFormat() : base(false, '-')
    {
    }
}
