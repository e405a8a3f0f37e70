/// <summary>
/// Adds only a fixed kind value, 36, to its base class.
/// </summary>
internal sealed class TokenNode : CoefficientBase
{
	internal override byte GetKind()
	{
		return 36;
	}
}
