using System.Collections.Generic;

internal sealed class BorderColorOption : PropertyBinderBase
{
    #region Public Methods and Operators

    /// <summary>
    ///     Gets the name of the style property.
    /// </summary>
    /// <returns> The name of the style property. </returns>
    public override string GetName()
    {
        return StringDecoder.DecodeString(312700946);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.BorderColor;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    /// <summary>
    /// Writes the property to CSS style.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="writer">The property writer.</param>
    /// <param name="property">The value.</param>
    /// <param name="priority">if set to <c>true</c> [priority].</param>
    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 property, bool priority)
    {
        IList<Context2> values = ExpressionNode.Detach(property);
        if (values.Count > 4)
        {
            throw CreateNotSupportedByHandlerException(values[4].Kind());
        }

        switch (values.Count)
        {
            case 1:
                values.Add(values[0]);
                values.Add(values[0]);
                values.Add(values[0]);
                break;
            case 2:
                values.Add(values[0]);
                values.Add(values[1]);
                break;
            case 3:
                values.Add(values[1]);
                break;
        }

        writer.WriteProperty(StringDecoder.DecodeString(312701871), values[0], priority);
        writer.WriteProperty(StringDecoder.DecodeString(312701878), values[1], priority);
        writer.WriteProperty(StringDecoder.DecodeString(312701791), values[2], priority);
        writer.WriteProperty(StringDecoder.DecodeString(312701797), values[3], priority);
    }
    #endregion
}
