/*
 * Expands one or two values onto two decoded property names for the Pause kind. A single value is
 * duplicated so both names receive it, and a third value throws the exception built from that
 * value. Empty values are rejected, and the initial value is the catalog's Zero.
 */
using System.Collections.Generic;

internal sealed class PauseInstruction : PropertyBinderBase
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312702718);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.Pause;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.Zero;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        IList<Context2> values = ExpressionNode.Detach(value);
        if (values.Count > 2)
        {
            throw this.CreateFontFromObject(values[2]);
        }

        if (values.Count == 1)
        {
            values.Add(values[0]);
        }

        this.ApplyValue(writer, StringDecoder.DecodeString(312702592), values[0], important);
        this.ApplyValue(writer, StringDecoder.DecodeString(312702706), values[1], important);
    }
}
