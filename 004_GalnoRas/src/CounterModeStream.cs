/// <summary>
/// Produces bytes by writing counters, the previous state block and a seed into the digest and
/// reading a new block back. MixKey and MixKeyInt fold caller material into the seed, and
/// GenerateKeystream copies blocks out. The public methods lock the instance because they all share
/// the digest and both buffers.
/// </summary>
internal sealed class CounterModeStream : IBufferWriter4 {
	private long stateCounter;
	private long seedCounter;
	private IByteStream digest;
	private byte[] state;
	private byte[] seed;

	public CounterModeStream(IByteStream digest) {
		this.digest = digest;
		seed = new byte[digest.GetPosition()];
		seedCounter = 1L;
		state = new byte[digest.GetPosition()];
		stateCounter = 1L;
	}

	public void MixKey(byte[] material) {
		lock (this)
		{
			UpdateDigest(material);
			UpdateDigest(seed);
			FinishDigest(seed);
		}
	}

	public void MixKeyInt(long material) {
		lock (this)
		{
			UpdateCounter(material);
			UpdateDigest(seed);
			FinishDigest(seed);
		}
	}

	public void FillKeystream(byte[] bytes) {
		GenerateKeystream(bytes, 0, bytes.Length);
	}

	public void GenerateKeystream(byte[] bytes, int start, int length) {
		lock (this)
		{
			int stateOffset = 0;
			// Every call begins with a new block, so bytes left over from an earlier call are
			// never reused.
			GenerateState();
			int end = start + length;
			for (int i = start; i < end; i++)
			{
				if (stateOffset == state.Length)
				{
					GenerateState();
					stateOffset = 0;
				}
				bytes[i] = state[stateOffset++];
			}
		}
	}

	private void CycleSeed() {
		UpdateDigest(seed);
		UpdateCounter(seedCounter++);
		FinishDigest(seed);
	}

	private void GenerateState() {
		UpdateCounter(stateCounter++);
		UpdateDigest(state);
		UpdateDigest(seed);
		FinishDigest(state);

		// stateCounter was already incremented, so the seed is re-derived after the 9th, 19th and
		// 29th block, and so on.
		if (stateCounter % 10L == 0L)
		{
			CycleSeed();
		}
	}

	private void UpdateCounter(long counter) {
		ulong value = (ulong)(counter);
		int i = 0;
		while (i != 8)
		{
			digest.WriteByte((byte)(value));
			value >>= 8;
			i++;
		}
	}

	private void UpdateDigest(byte[] bytes) {
		digest.WriteBytes(bytes, 0, bytes.Length);
	}

	private void FinishDigest(byte[] result) {
		digest.ReadBytes(result, 0);
	}
}
