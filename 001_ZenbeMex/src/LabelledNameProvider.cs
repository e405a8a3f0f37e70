/// <summary>
/// Builds a shape's short and full names by putting the same looked-up prefix before fawo().abrk()
/// and fawo().dpxh().
/// </summary>
internal sealed class LabelledNameProvider : xmy
{
	public LabelledNameProvider(ShapeBase2 shape) : base(shape)
	{
	}

	internal override string GetShortName()
	{
		return StringTable2.Lookup(-2076441190) + fawo().abrk();
	}

	internal override string GetFullName()
	{
		return StringTable2.Lookup(-2076441190) + fawo().dpxh();
	}
}
