/*
 * Builds a fresh CoderState over a frequency table and an output buffer, then has it encode the
 * detector's data. The public overload uses a padding of 32.
 */
using System.Buffers;

#pragma warning disable
internal abstract partial class RangeCoder : ItemDescriptor
{
	internal static int Encode(CharsetDetector2 detector, int[] frequencies, byte[] output)
	{
		return Encode(detector, frequencies, output, 32);
	}

	private static int Encode(CharsetDetector2 detector, int[] frequencies, byte[] output, byte padding)
	{
		// A new state per call keeps position, low and range from carrying over between encodes.
		var state = new RangeCoder.CoderState(frequencies, output);
		return state.Encode(detector, padding);
	}

	internal sealed partial class CoderState
	{
		private int bitCount, position;
		private readonly int[] frequencies;
		private byte[] output;
		private int low, range;
		private byte pending;

		public CoderState(int[] frequencies, byte[] output)
		{
			this.frequencies = frequencies;
			this.output = output;
			position = 0;
			low = range = 0;
		}
	}

	/// <summary>
	/// Pairs a name with an int array. Both fields are mutable, and the array is kept by reference.
	/// </summary>
	internal sealed class NamedIntArray
	{
		internal int[] Values;
		internal string Name;

		internal NamedIntArray(string name, int[] values)
		{
			Name = name;
			Values = values;
		}
	}
}
#pragma warning restore
