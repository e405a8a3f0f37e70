/// <summary>
/// Keeps one field element: RestoreState reads it from bytes, and SwapState reads the bytes, passes
/// them with it by reference to bkxf, and writes the result back into the array.
/// </summary>
internal sealed class SavedStateHolder : jma
{
	private FieldArithmetic.FieldElement state;

	internal static bool IsDisabled()
	{
		return false;
	}

	public void RestoreState(byte[] data)
	{
		FieldArithmetic.bkxe(data, out var restored);
		this.state = restored;
	}

	public void SwapState(byte[] data)
	{
		FieldArithmetic.bkxe(data, out var current);
		FieldArithmetic.bkxf(ref current, ref this.state);
		FieldArithmetic.bkxe(ref current, data);
	}
}
