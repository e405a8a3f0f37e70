internal sealed class Workspace
{
	internal uint[] _normBounds = new uint[11]
	{
		0u, 101498u, 208714u, 428865u, 892039u, 1852696u, 3842630u, 7959734u, 16468416u, 34034726u,
		70265242u
	};

	internal void FillRandomCodes(KeccakSponge reader, ushort[] zvector_internal, int startingIndex, uint logCount)
	{
		int remaining = 1 << (int)logCount;
		while (remaining > 0)
		{
			byte[] array = new byte[2];
			reader.Squeeze(array, 0, 2);
			uint value = (uint)((array[0] << 8) | array[1]);
			// 61445 is 5 × 12289. Values at or above it are rejected, so every residue is equally
			// likely. A rejected pair is redrawn and does not use up a slot.
			if (value >= 61445)
			{
				continue;
			}
			// At most four subtractions bring the value into 0..12288.
			while (value >= 12289)
			{
				value -= 12289;
			}
			zvector_internal[startingIndex++] = (ushort)value;
			remaining--;
		}
	}

	internal bool CheckEnergy(short[] vectorX, int startXIndex, short[] vectorY, int startYIndex, uint logCount)
	{
		uint norm = 0u;
		uint overflowBits = 0u;
		int count = 1 << (int)logCount;
		for (int i = 0; i < count; i++)
		{
			int coefficient = vectorX[startXIndex + i];
			// Running sums may overflow 32 bits. Any partial sum with its top bit set leaves that
			// bit in overflowBits.
			norm += (uint)(coefficient * coefficient);
			overflowBits |= norm;
			coefficient = vectorY[startYIndex + i];
			norm += (uint)(coefficient * coefficient);
			overflowBits |= norm;
		}
		// If that happened, norm becomes 0xFFFFFFFF, which exceeds every bound, so an overflowed
		// norm always fails.
		norm |= (uint)(-(overflowBits >> 31));
		return norm <= _normBounds[logCount];
	}

	internal bool CheckEnergyRunning(uint s1, short[] vectorR, int startRIndex, uint logCount)
	{
		int count = 1 << (int)logCount;
		// If s1 already has its top bit set, the result is forced to fail.
		uint overflowBits = (uint)(-(s1 >> 31));
		for (int i = 0; i < count; i++)
		{
			int coefficient = vectorR[startRIndex + i];
			s1 += (uint)(coefficient * coefficient);
			overflowBits |= s1;
		}
		s1 |= (uint)(-(overflowBits >> 31));
		return s1 <= _normBounds[logCount];
	}
}
