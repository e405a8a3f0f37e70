/// <summary>
/// Reads two bits as trailing fields and discards both values.
/// </summary>
internal sealed class BooleanFlagHandler : DisplayTextEntity
{
	protected override void ReadTrailingFields()
	{
		this.ReadBit();
		this.ReadBit();
	}
}
