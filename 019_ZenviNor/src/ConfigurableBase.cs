/// <summary>
/// Reads the preamble length as a count and fixes gjsm at 500, while the other read hooks do
/// nothing.
/// </summary>
internal sealed class ConfigurableBase : ObjectDataReader2
{
	protected override long ReadPreambleLength()
	{
		return this.ReadCount();
	}

	protected override void ReadAlignedSize()
	{
		this.objectData.gjsm = 500;
	}

	protected override void ReadSecondCount()
	{
	}

	protected override void ReadTail2()
	{
	}

	protected override void ReadFlagState()
	{
	}
}
