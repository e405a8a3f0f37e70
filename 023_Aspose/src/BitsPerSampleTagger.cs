/// <summary>
/// Adds a BitsPerSample entry to the list from JjiFd(): the values come from the isw() directory
/// when it has that tag and are a single 8 otherwise, and the entry is the first matching one built
/// by TagSet().
/// </summary>
internal class BitsPerSampleTagger : TiffBaselineTags
{
	public BitsPerSampleTagger(ImageSource2 source, TiffDirectory directory, ImageRegion region) : base(source, directory, region) { }

	public override void AddBitsPerSample()
	{
		TiffDirectory source = isw();
		ushort[] bitsPerSample = { 8 };

		if (source.GetTag(FieldKind2.BitsPerSample))
		{
			bitsPerSample = source.GetBitsPerSample();
		}

		TiffDirectory tags = TagSet();
		tags.SetBitsPerSample(bitsPerSample);

		var entries = Enumerables.WhereToArray<IfdEntry>(tags.GetEntries(), entry => entry.lal() == FieldKind2.BitsPerSample);

		JjiFd().Add(entries[0]);
	}
}
