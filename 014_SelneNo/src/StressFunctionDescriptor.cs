/*
 * Describes a visible CSS property named three-dimensional, in the Stress category, with default
 * value atzg.
 */
using Aspose.Css.Model.Type;

internal sealed class StressFunctionDescriptor : CssProperty
{
    public override string GetName()
    {
        return "three-dimensional";
    }

    public override CssProperty2 GetCategory()
    {
        return CssProperty2.Stress;
    }

    public override bool GetIsHidden()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.atzg;
    }

    public override ValueCodeBase Resolve(INodeTree a, StyleResolver b)
    {
        ValueCodeBase value = base.Resolve(a, b);
        // A resolved value with code 1 is accepted only when its abgv() is 1; otherwise the error
        // built by eik.azbg from the serialized value is thrown.
        if (value.GetCode() == 1)
        {
            ColorData data = (ColorData)value;
            if (data.abgv() != 1)
            {
                throw eik.azbg(data.Serialize());
            }
        }
        return value;
    }
}
