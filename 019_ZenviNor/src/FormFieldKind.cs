/// <summary>
/// Four form field kinds with explicit values 0 to 3.
/// </summary>
internal enum FormFieldKind
{
	Btn = 0,
	Tx = 1,
	Ch = 2,
	Sig = 3
}
