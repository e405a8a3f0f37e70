/*
 * Binds the border shorthand property. It reports its kind as Border, does not allow an empty
 * value, and fans one parsed value out to four sub-properties by detaching the value into a part
 * list once and applying that same list to each of them.
 */
using System.Collections.Generic;

/// <summary>
/// Defines <see cref="BorderRenderer2" />
/// </summary>
internal sealed class BorderRenderer2 : PropertyBinderBase
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312701047);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.Border;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        // The parts are detached once and the same list is passed to all four calls, so every
        // sub-property receives the full shorthand value.
        IList<Context2> parts = ExpressionNode.Detach(value);
        this.ApplyValue(writer, StringDecoder.DecodeString(312701913), parts, important);
        this.ApplyValue(writer, StringDecoder.DecodeString(312701926), parts, important);
        this.ApplyValue(writer, StringDecoder.DecodeString(312701941), parts, important);
        this.ApplyValue(writer, StringDecoder.DecodeString(312701825), parts, important);
    }
}
