/// <summary>
/// Label and title add one shared string-table prefix to two different values obtained through
/// byrp().
/// </summary>
internal sealed class LabelProvider : ihc
{
	public LabelProvider(Criterion criterion) : base(criterion)
	{
	}

	internal override string GetLabel()
	{
		return StringTable.cgza(1247620125) + this.byrp().zrw();
	}

	internal override string GetTitle()
	{
		return StringTable.cgza(1247620125) + this.byrp().axsx();
	}
}
