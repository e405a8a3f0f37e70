/*
 * Builds the field descriptor whose Kind is 0; the constructor is private, so instances come only
 * from Create. ToString joins two looked-up labels, each followed by bnrd, then the bnri entry
 * picked by bnre, and ends with bnrd once more.
 */
#pragma warning disable
using System.Windows.Forms;
using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Shaping;
using ZenbeMex.Rendering;

internal sealed class FieldDescriptor : FieldDescriptorBase
{
    private FieldDescriptor(IndexTable table) : base(table)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Kind()
    {
        return 0;
    }

    public static FieldDescriptorBase Create(IndexTable table)
    {
        return new FieldDescriptor(table);
    }

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(StringTable2.Lookup(-2076476212) + FieldDescriptorBase.bnrd);
        sb.Append(StringTable2.Lookup(-2076475618) + FieldDescriptorBase.bnrd).Append(bnri[FieldDescriptorBase.bnre]).Append(FieldDescriptorBase.bnrd);
        return sb.ToString();
    }
}
