/// <summary>
/// Passes one fixed looked-up string to DefaultLayoutBase and adds nothing else.
/// </summary>
internal sealed class DomainException : DefaultLayoutBase {
	internal DomainException() : base(StringTable2.Lookup(-2076442415))
	{
	}
}
