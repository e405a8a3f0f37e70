/// <summary>
/// Reads the array settings after the extra data
/// </summary>
internal sealed class RecordFinalizer : ScaleWriter2
{
	protected override bool HasExtraData()
	{
		// The base result is ignored and the method always reports extra data.
		base.HasExtraData();
		ReadArraySettings();
		return true;
	}
}
