/// <summary>
/// Holds energy limits indexed by logSize, so the checks accept logSize 0 to 10, and reads 2-byte
/// big-endian symbols; each read and check handles 1 &lt;&lt; logSize items.
/// </summary>
internal sealed class ThresholdTable
{
	internal uint[] EnergyThresholds = new uint[11]
	{
		0u,
		101498u,
		208714u,
		428865u,
		892039u,
		1852696u,
		3842630u,
		7959734u,
		16468416u,
		34034726u,
		70265242u
	};

	public ThresholdTable()
	{
	}

	internal void ReadSymbols(ByteSource4 source, ushort[] symbols, int offset, uint logSize)
	{
		int remaining = 1 << (int)logSize;
		while (remaining > 0)
		{
			byte[] buffer = new byte[2];
			source.bxrs(buffer, 0, 2);
			uint value = (uint)((buffer[0] << 8) | buffer[1]);
			// Values of 61445 or more are skipped without counting, so the loop keeps reading
			// until enough values are accepted. Each accepted value is reduced by repeatedly
			// subtracting 12289, at most four times, since 61445 is five times 12289.
			if (value < 61445)
			{
				while (value >= 12289)
				{
					value -= 12289;
				}
				symbols[offset++] = (ushort)value;
				remaining--;
			}
		}
	}

	internal bool CheckEnergy(short[] first, int firstOffset, short[] second, int secondOffset, uint logSize)
	{
		int count = 1 << (int)logSize;
		uint result = 0u;
		uint overflow = 0u;
		for (int i = 0; i < count; i++)
		{
			int sample = first[firstOffset + i];
			result += (uint)(sample * sample);
			overflow |= result;
			sample = second[secondOffset + i];
			result += (uint)(sample * sample);
			overflow |= result;
		}
		// If any running sum had its top bit set, this forces result to uint.MaxValue, above every
		// threshold; CheckAccumulatedEnergy also seeds that flag from the incoming energy.
		result |= (uint)(-(overflow >> 31));
		return result <= EnergyThresholds[(int)logSize];
	}

	internal bool CheckAccumulatedEnergy(uint energy, short[] samples, int offset, uint logSize)
	{
		int count = 1 << (int)logSize;
		uint overflow = (uint)(-(energy >> 31));
		for (int i = 0; i < count; i++)
		{
			int sample = samples[offset + i];
			energy += (uint)(sample * sample);
			overflow |= energy;
		}
		energy |= (uint)(-(overflow >> 31));
		return energy <= EnergyThresholds[(int)logSize];
	}
}
