/*
 * Describes one property writer: a keyword taken from resources, the BorderRadius property type,
 * and an IsConstant that returns false.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConstants;

internal sealed class RoundedCornerStyle : PropertyWriterBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512680);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BorderRadius;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }
}
