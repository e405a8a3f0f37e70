/// <summary>
/// A shorthand binder of kind Rest that rejects empty values and writes its value to two properties
/// named by decoded strings, each through the base ApplyValue with the same important flag.
/// </summary>
internal sealed class RestSymbol : PropertyBinderBase
    {
        public override string GetName()
        {
            return StringDecoder.DecodeString(312676056);
        }

        public override CssProperty GetKind()
        {
            return CssProperty.Rest;
        }

        public override bool IsEmptyAllowed()
        {
            return false;
        }

        public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
        {
            // With a chained second value, the first value goes to the first property and the
            // second to the other; a single value is written to both. Only the first two detached
            // values are used.
            if (value.Next() != null)
            {
                System.Collections.Generic.IList<Context2> list = ExpressionNode.Detach(value);
                ApplyValue(writer, StringDecoder.DecodeString(312676042), list[0], important);
                ApplyValue(writer, StringDecoder.DecodeString(312676157), list[1], important);
                return;
            }
            ApplyValue(writer, StringDecoder.DecodeString(312676042), value, important);
            ApplyValue(writer, StringDecoder.DecodeString(312676157), value, important);
        }
    }
