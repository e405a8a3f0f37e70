/// <summary>
/// A TGa whose only addition is a fixed string passed to the base constructor.
/// </summary>
internal sealed class UGa : TGa
{
	internal UGa() : base(iEb.i(-612477577))
	{
	}
}
