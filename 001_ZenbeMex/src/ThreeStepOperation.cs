/// <summary>
/// Document-defaults operation that builds three sub-operations over the same evpu() context, two
/// of them sharing textInfo. It runs them in order: BorderPass, then xcm, then fke.
/// </summary>
internal sealed class ThreeStepOperation : OperationBase2
{
	private readonly ITextInfo textInfo;

	public ThreeStepOperation(OperationContext parent, ITextInfo colorMode) : base(LayoutType.DocumentDefaults, parent, 0)
	{
		this.textInfo = colorMode;
	}

	internal override void Execute()
	{
		BorderPass defRPrContainer = new BorderPass(this.evpu(), false);
		xcm sectPrContainer = new xcm(this.evpu(), this.textInfo);
		fke pPrContainer = new fke(this.evpu(), this.textInfo, false);
		defRPrContainer.Execute();
		sectPrContainer.Execute();
		pPrContainer.Execute();
	}
}
