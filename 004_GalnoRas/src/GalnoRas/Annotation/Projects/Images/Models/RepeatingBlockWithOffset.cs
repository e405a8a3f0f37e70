/*
 * Restores one stored byte block several times back to back, starting at Offset.
 */
using System;
using System.Xml.Serialization;
using SelneNo;

namespace GalnoRas.Annotation.Projects.Images.Models
{
	[Serializable]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class RepeatingBlockWithOffset : BlockWithOffset
	{
		[XmlElement]
		public int _repeatingCount;

		public RepeatingBlockWithOffset(byte[] defaultBytes, int offset, int count, int repeatingCount)
			: base(defaultBytes, offset, count)
		{
			_repeatingCount = repeatingCount;
		}

		public override int GetLength()
		{
			// The total written length: for example, a 4-byte block with _repeatingCount 3 gives
			// 12.
			return base.Block.Length * _repeatingCount;
		}

		public override void RestoreBytes(byte[] destination)
		{
			int blockLength = base.Block.Length;
			for (int i = 0; i < _repeatingCount; i++)
			{
				// Copy i starts at Offset + i × block length, and a count of zero or less copies
				// nothing.
				Buffer.BlockCopy(base.Block, 0, destination, base.Offset + i * blockLength, blockLength);
			}
		}
	}
}
