/// <summary>
/// Looks up an archive entry under one pooled name, then under a second name when the first is
/// absent, and throws a file-format error when neither is found; the stream found is not used
/// further.
/// </summary>
internal sealed class ManifestValidator
{
	internal void ValidateManifest(Archive archive)
	{
		System.IO.MemoryStream memoryStream = archive.zvl().bwkt(StringPool.Lookup(-187746995));
		if (memoryStream == null)
		{
			memoryStream = archive.zvl().bwkt(StringPool.Lookup(-187746990));
		}

		if (memoryStream == null)
		{
			throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-188250583));
		}
	}
}
