/// <summary>
/// Static read-only error texts and two fixed lengths. The syntax and alternate syntax texts decode
/// the same id, so they are equal.
/// </summary>
[Tag]
internal sealed class ErrorMessages
{
	public static readonly string GeneralErrorText = StringDecoder.DecodeString(312607308);

	public static readonly string SyntaxErrorText = StringDecoder.DecodeString(312607342);

	public static readonly string AlternateSyntaxErrorText = StringDecoder.DecodeString(312607342);

	public static readonly int ArgumentErrorLength = 26;

	public static readonly int OperatorErrorLength = 11;
}
