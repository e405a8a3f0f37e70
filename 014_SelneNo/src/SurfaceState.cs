/// <summary>
/// Holds an input and an output code page, a charset code and an enabled flag behind plain getters
/// and setters with no checks; enabled starts true and the rest start at their type defaults.
/// </summary>
[Tag]
internal sealed class SurfaceState
{
	private CodePage inputSurface;

	private CodePage outputSurface;

	private CharsetCode palette;

	private bool enabled = true;

	public CodePage GetOutputSurface()
	{
		return outputSurface;
	}

	public void SetOutputSurface(CodePage value)
	{
		outputSurface = value;
	}

	public CharsetCode GetPalette()
	{
		return palette;
	}

	public void SetPalette(CharsetCode value)
	{
		palette = value;
	}

	public CodePage GetInputSurface()
	{
		return inputSurface;
	}

	public void SetInputSurface(CodePage value)
	{
		inputSurface = value;
	}

	public bool IsEnabledState()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}
