/*
 * Wraps text as an operand value tagged with JsonTokenType.Raw. Serialize writes a node through
 * ObjectWriter into an invariant-culture StringWriter and wraps the resulting text, so number
 * formatting does not depend on the current culture. Clone builds a new instance through the copy
 * constructor.
 */
using System.Globalization;
using System.IO;

[ByteValue(1)]
[DataTag(0)]
internal sealed class SerializedString : OperandValue2
{
    public SerializedString(SerializedString content)
        : base(content)
    {
    }

    public SerializedString(object value)
                : base(value, JsonTokenType.Raw)
    {
    }

    public static SerializedString Serialize(JsonReader node)
    {
        using (var writer = new StringWriter(CultureInfo.InvariantCulture))
        {
            using (var objectWriter = new ObjectWriter(writer))
            {
                objectWriter.arpl(node);
                return new SerializedString(writer.ToString());
            }
        }
    }

    internal override Node Clone()
    {
        return new SerializedString(this);
    }
}
