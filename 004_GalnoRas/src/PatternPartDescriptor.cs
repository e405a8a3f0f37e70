/// <summary>
/// Describes a color space named "/Pattern". It reports an empty description, color model and color
/// name, and a bit depth of zero.
/// </summary>
internal sealed class PatternPartDescriptor : ColorSpace3
{
	internal override string GetName()
	{
		return "/Pattern";
	}

	internal override string GetDescription()
	{
		return string.Empty;
	}

	internal override string GetColorModel()
	{
		return string.Empty;
	}

	internal override string GetNameFor(ArgbColor3 color)
	{
		return string.Empty;
	}

	internal override int GetBitDepth()
	{
		return 0;
	}
}
