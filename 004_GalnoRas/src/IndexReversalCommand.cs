/// <summary>
/// Reads a count of values from the inflater and pushes them back in reverse order.
/// </summary>
internal sealed class IndexReversalCommand : ObjectFactory {

	/// <summary>
	/// Applies the command to the specified inflater.
	/// </summary>
	/// <param name="inflater">The inflater.</param>
	public override void Apply(StreamInflater inflater) {
		int count = inflater.ReadBufferedBits();
		// A negative count is treated as zero, which still reads one value below.
		if (count < 0) {
			count = 0;
		}

		// Nothing more is read when the count is not below BitsAvailable(); otherwise count + 1
		// values follow.
		if (count >= inflater.BitsAvailable()) {
			return;
		}

		int[] values = new int[count + 1];
		for (int i = 0; i < count + 1; i++) {
			values[i] = inflater.ReadBufferedBits();
		}

		for (int i = count; i >= 0; i--) {
			inflater.PushBits(values[i]);
		}

		inflater.PushBits(values[count]);
	}
}
