/*
 * Adjustment layer type that forwards its Guid and two flags to PsdAdjustmentLayer and reports a
 * fixed version constant.
 */
using System;

[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class GuidTypeDescriptor : PsdAdjustmentLayer
{
    public GuidTypeDescriptor(Guid id, bool flag, bool secondFlag) : base(id, flag, secondFlag) { }

    [DefaultConstructorAttribute]
    public GuidTypeDescriptor() { }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetVersion()
    {
        return 1399802980;
    }
}
