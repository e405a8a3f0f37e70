/*
 * Registered entity whose code is fixed at 105 and whose label is read from ResourceStrings2.
 */
using System.Text;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.System.Drawing;
using Pen = ZenviNor.Pen;


internal sealed class FixedValueEntry : RegisteredEntity
{

    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetCode()
    {
        return 105d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453350);
    }
}
