internal sealed partial class CcmCryptoTransform
{
	private sealed partial class BlockCounter
	{
		/// <summary>
		/// One block of staging space, sized to the owning transform's BlockSize.
		/// </summary>
		private readonly byte[] buffer = new byte[CcmCryptoTransform.BlockSize];

		private readonly byte[] singleByte = new byte[1];

		private int bufferCount;

		private ulong bytesProcessed;

		private readonly CcmCryptoTransform owner;

		/// <summary>
		/// The transform creates two counters, one for AAD and one for data, and both share it as
		/// owner.
		/// </summary>
		internal BlockCounter(CcmCryptoTransform owner)
		{
			this.owner = owner;
		}
	}
}
