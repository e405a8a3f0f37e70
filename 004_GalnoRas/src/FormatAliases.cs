/// <summary>
/// Six static fields that expose ObjectIdentifier values from ObjectIdentifiers5 under other names.
/// Note that FifthFormat maps to ContentReference, not to a fifth-numbered reference.
/// </summary>
internal abstract class FormatAliases
{
	public static readonly ObjectIdentifier FirstFormat = ObjectIdentifiers5.FirstReference;

	public static readonly ObjectIdentifier SecondFormat = ObjectIdentifiers5.SecondReference;

	public static readonly ObjectIdentifier ThirdFormat = ObjectIdentifiers5.ThirdReference;

	public static readonly ObjectIdentifier FourthFormat = ObjectIdentifiers5.FourthReference;

	public static readonly ObjectIdentifier FifthFormat = ObjectIdentifiers5.ContentReference;

	public static readonly ObjectIdentifier SixthFormat = ObjectIdentifiers5.SixthReference;
}
