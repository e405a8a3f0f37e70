using System.Collections.Generic;
using DraneZo;

internal sealed class PdfSeedProvider : InstanceLocator<PdfSeedProvider>
{
	public PdfSeedProvider()
	{
		// Tells the base locator to look up the constructor of the DraneZo Document type.
		base.FindInstanceConstructor<Document>();
	}

	protected override long[] __n992fabc6c06fa6113c3f6e59()
	{
		List<long> list = new List<long>();
		long[] array = new long[] { 0L, 0L, 0L, 0L, 0L, 0L, 0L };
		list.Add(array[0] * array[1] + 1L);
		list.Add(array[2] + array[3]);
		list.Add(array[4] * array[5] + array[6]);
		return list.ToArray();
	}

	/// <summary>
	/// Delegates to the shared XorEncode with this provider's fixed parameter.
	/// </summary>
	internal override byte[] EncodeText(string text)
	{
		return InstanceLocator<PdfSeedProvider>.XorEncode(417, text);
	}
}
