internal sealed class Workspace
{
	internal uint[] _normBounds = new uint[11]
	{
		0u, 101498u, 208714u, 428865u, 892039u, 1852696u, 3842630u, 7959734u, 16468416u, 34034726u,
		70265242u
	};

	internal void FillRandomCodes(KeccakSponge reader, ushort[] zvector_internal, int startingIndex, uint logCount)
	{
		int num = 1 << (int)logCount;
		while (num > 0)
		{
			byte[] array = new byte[2];
			reader.Squeeze(array, 0, 2);
			uint num2 = (uint)((array[0] << 8) | array[1]);
			// 61445 is 5 × 12289. Values at or above it are rejected, so every residue is equally
			// likely. A rejected pair is redrawn and does not use up a slot.
			if (num2 >= 61445)
			{
				continue;
			}
			// At most four subtractions bring the value into 0..12288.
			while (num2 >= 12289)
			{
				num2 -= (uint)(ushort)12289;
			}
			zvector_internal[startingIndex++] = (ushort)num2;
			num--;
		}
	}

	internal bool CheckEnergy(short[] vectorX, int startXIndex, short[] vectorY, int startYIndex, uint logCount)
	{
		uint num = 0u;
		uint num2 = 0u;
		int num3 = 1 << (int)logCount;
		for (int i = 0; i < num3; i++)
		{
			int num4 = vectorX[startXIndex + i];
			// Running sums may overflow 32 bits. Any partial sum with its top bit set leaves that
			// bit in num2.
			num += (uint)(num4 * num4);
			num2 |= num;
			num4 = vectorY[startYIndex + i];
			num += (uint)(num4 * num4);
			num2 |= num;
		}
		// If that happened, num becomes 0xFFFFFFFF, which exceeds every bound, so an overflowed
		// norm always fails.
		num |= (uint)(-(num2 >> 31));
		return num <= _normBounds[logCount];
	}

	internal bool CheckEnergyRunning(uint s1, short[] vectorR, int startRIndex, uint logCount)
	{
		int num = 1 << (int)logCount;
		// If s1 already has its top bit set, the result is forced to fail.
		uint num2 = (uint)(-(s1 >> 31));
		for (int i = 0; i < num; i++)
		{
			int num3 = vectorR[startRIndex + i];
			s1 += (uint)(num3 * num3);
			num2 |= s1;
		}
		s1 |= (uint)(-(num2 >> 31));
		return s1 <= _normBounds[logCount];
	}
}
