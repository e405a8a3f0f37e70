/// <summary>
/// Pops the top value as b and the one beneath it as a, then pushes a.dazx().dstx(b.dazx()); a
/// shared Instance is provided.
/// </summary>
internal sealed class SubtractOperation2 : ApplierBase
{
	public static readonly SubtractOperation2 Instance;

	static SubtractOperation2()
	{
		SubtractOperation2.Instance = new SubtractOperation2();
	}

	public SubtractOperation2()
	{
	}

	public override void Execute(DecodeState frame)
	{
		BigNumber b = frame.PopValue();
		BigNumber a = frame.PopValue();
		frame.PushValue(new BigNumber(a.dazx().dstx(b.dazx())));
	}
}
