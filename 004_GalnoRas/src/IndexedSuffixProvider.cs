/// <summary>
/// Colour space whose name is "/Indexed", with a bit depth of 1 and empty strings for its
/// description, colour model and per-colour names.
/// </summary>
internal sealed class IndexedSuffixProvider : ColorSpace3
{
	internal override string GetName()
	{
		return "/Indexed";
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
		return 1;
	}
}
