/// <summary>
/// Halves each channel by averaging adjacent sample pairs, alternating a rounding bias of 0 and 1
/// between outputs, and drops an odd trailing sample. Example: pairs (3, 4), (3, 4) give 3, then 4.
/// </summary>
internal sealed class SampleHalver : global::Cz
{
	public SampleHalver() : base()
	{
	}
	
	public short[][] Downsample(short[][] samples) 
	{
		int channel = 0;
		short[][] result = new short[samples.Length][];
		for (channel = 0; channel < samples.Length; channel++) 
		{
			result[channel] = new short[samples[channel].Length / 2];
			int target = 0;
			for (int source = 0, bias = 0; target < result[channel].Length; target++, source = source + 2) 
			{
				result[channel][target] = (short)((samples[channel][source] + samples[channel][source + 1] + bias) >> 1);
				bias ^= 1;
			}
		}
		
		return result;
	}
}
