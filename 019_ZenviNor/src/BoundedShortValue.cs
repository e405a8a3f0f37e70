/*
 * A field whose short value can only be zero: any other value throws ArgumentOutOfRangeException
 * before the base setter runs. The constructor sets a fixed layer info on every instance.
 */
using System;
using System.Text;

internal sealed class BoundedShortValue : FieldBase
{
    public BoundedShortValue(CadEntityFlags layerDataTable) : base(layerDataTable)
    {
        this.SetLayerInfo((CadLayerInfo)16388);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override short GetMode()
    {
        return base.GetMode();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void __n64443d6bbed235c9ae6c1b54(short value)
    {
        if (value != 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685639));
        base.__n64443d6bbed235c9ae6c1b54(value);
    }
}
