/*
 * A ZipStorer variant whose entries are compressed and decompressed through the extended Flate
 * stream classes, each wrapping the entry's stream.
 */
namespace ZenbeMex
{
	internal sealed class ZipExtendedStorer : ZipStorer
	{
		public ZipExtendedStorer(byte[] output) : base(output)
		{
		}

		public ZipExtendedStorer(System.IO.Stream output) : base(output)
		{
		}

		internal override CompressionStream CreateCompressionStream(ZipEntryData entry)
		{
			return new FlateExtendedCompressionStream(entry.GetStream());
		}

		internal override DecompressionStream CreateDecompressionStream(ZipEntryData entry)
		{
			return new FlateExtendedDecompressionStream(entry.GetStream());
		}
	}
}
