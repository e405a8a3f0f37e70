/*
 * A value type holding three uint indices, A, B and C, which the indexer reaches by position 0 to
 * 2.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace ZenviNor.FileFormats.U3d.Elements
{
	[ComVisible(false)]
	public struct U3dFaceIndices
	{
		public uint A;
		public uint B;
		public uint C;
		public U3dFaceIndices(uint a, uint b, uint c)
		{
			A = a;
			B = b;
			C = c;
		}
		
		public uint this[int index]
		{
			get
			{
				return IndexerGet(index);
			}
			set
			{
				IndexerSet(index, value);
			}
		}
		/// <summary>
		/// Indexes outside 0 to 2 read as 0, and IndexerSet silently ignores them, so no exception
		/// is thrown.
		/// </summary>
		public uint IndexerGet(int index)
		{
			uint result = default(uint);
			switch (index)
			{
			case 0:
				result = A;
				break;
			case 1:
				result = B;
				break;
			case 2:
				result = C;
				break;
			}
			return result;
		}
		public void IndexerSet(int index, uint value)
		{
			switch (index)
			{
			case 0:
				A = value;
				break;
			case 1:
				B = value;
				break;
			case 2:
				C = value;
				break;
			}
		}

		/// <summary>
		/// The format string is loaded from resources and receives A, B and C as its arguments 0 to
		/// 2.
		/// </summary>
		public override string ToString()
		{
			string text = ResourceStrings2.GetString(-923429266);
			return string.Format(text, A, B, C);
		}
	}
}
