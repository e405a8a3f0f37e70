/*
 * Builds a kind-190 record carrying a first index, one 16-bit value per position in an inclusive
 * range, then the last index, using BitConverter's platform byte order.
 */
using System;
using System.Collections;

internal sealed class RangePacket : PayloadRecord
{
	internal RangePacket(ushort A_0, short A_1, short A_2, ArrayList A_3)
	{
		SetKind(190);
		// The range is inclusive: a first of 3 and a last of 5 give 3 values and a size of 6 + 6 =
		// 12 bytes.
		int num = A_2 - A_1 + 1;
		SetSize((short)(6 + 2 * num));
		payload = new byte[(int)GetSize()];
		payload[0] = System.BitConverter.GetBytes(A_0)[0];
		payload[1] = System.BitConverter.GetBytes(A_0)[1];
		payload[2] = System.BitConverter.GetBytes(A_1)[0];
		payload[3] = System.BitConverter.GetBytes(A_1)[1];
		for (int i = 0; i < num; i++)
		{
			// The list must hold at least num items, each a boxed ushort, since unboxing needs the
			// exact type.
			Array.Copy(System.BitConverter.GetBytes((ushort)A_3[i]), 0, payload, 2 * i + 4, 2);
		}
		payload[GetSize() - 2] = System.BitConverter.GetBytes(A_2)[0];
		payload[GetSize() - 1] = System.BitConverter.GetBytes(A_2)[1];
	}
}
