/// <summary>
/// Replaces the value on top of the evaluation stack with its normalized form, and exposes one
/// shared instance for reuse.
/// </summary>
internal sealed class RunFormatNormalizer : NodeVisitorBase
{
	public RunFormatNormalizer()
	{
	}

	public static readonly RunFormatNormalizer Instance = new RunFormatNormalizer();

	public override void ApplyRunFormatting(EvalStack d)
	{
		CoordinateValue value = d.Pop();
		d.Push(new CoordinateValue(value.GetValue().ToNormalized()));
	}
}
