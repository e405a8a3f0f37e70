/// <summary>
/// Eight font family classes numbered 0–7, with Nil as 0.
/// </summary>
internal enum FontFamilyClass
{
	Nil,
	Roman,
	Swiss,
	Modern,
	Script,
	Decor,
	Tech,
	Bidi
}
