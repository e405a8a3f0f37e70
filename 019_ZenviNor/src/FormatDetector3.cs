/// <summary>
/// Resolves a name by asking a fresh ImageProbe whether it accepts it; on success, that probe
/// becomes the validator.
/// </summary>
internal sealed class FormatDetector3 : AttributeResolver
{
	internal override string GetAttributeName()
	{
		return ResourceStrings2.GetString(-923394847);
	}

	internal override bool TryResolve(string name, out NameValidator validator)
	{
		validator = null;
		ImageProbe probe = new ImageProbe();
		if (probe.IsValidName(name))
		{
			validator = probe;
			return true;
		}
		return false;
	}
}
