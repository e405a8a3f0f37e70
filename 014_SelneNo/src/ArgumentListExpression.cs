/*
 * Builds display text and a descriptor from three LineStyleBase values, where the first and last
 * are required and the middle one may be null. ToDisplayString joins their string values with
 * decoded text and a closing ')', and GetDescriptor passes them to LocalizedText.Create.
 */
using System.Text;

internal sealed class ArgumentListExpression : UnsupportedDataReader
{
    private LineStyleBase _firstArgument;
    private LineStyleBase _optionalArgument;
    private LineStyleBase _lastArgument;

    public ArgumentListExpression(LineStyleBase firstArgument, LineStyleBase optionalArgument, LineStyleBase lastArgument) : base(25)
    {
        _firstArgument = firstArgument;
        _optionalArgument = optionalArgument;
        _lastArgument = lastArgument;
    }

    public override string ToDisplayString()
    {
        StringBuilder builder = new StringBuilder(StringDecoder.DecodeString(312674963));
        builder.Append(_firstArgument.GetStringValue());
        builder.Append(StringDecoder.DecodeString(312690111));
        builder.Append(_lastArgument.GetStringValue());
        // The optional value is written after the last one, unlike GetDescriptor, which passes
        // first, optional, last.
        if (_optionalArgument != null)
        {
            builder.Append(StringDecoder.DecodeString(312690111));
            builder.Append(_optionalArgument.GetStringValue());
        }
        builder.Append(')');
        return builder.ToString();
    }

    public override void AssignText(string text)
    {
        // Text cannot be assigned, so every call throws.
        throw new CodedException(15);
    }

    public override LocalizedText GetDescriptor()
    {
        string first = _firstArgument.GetStringValue();
        // A missing optional value reaches LocalizedText.Create as null.
        string optional = _optionalArgument != null ? _optionalArgument.GetStringValue() : null;
        return LocalizedText.Create(first, optional, _lastArgument.GetStringValue());
    }
}
