/*
 * A value type holding two uint indices, A and B, which the indexer reaches by position 0 or 1.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace ZenviNor.FileFormats.U3d.Elements
{
	[ComVisible(false)]
	public struct U3dLineIndices
	{
		public uint A;
		public uint B;
		public U3dLineIndices(uint a, uint b)
		{
			A = a;
			B = b;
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
		/// Any other index reads as 0, and IndexerSet ignores it without throwing.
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
			}
		}
		
		/// <summary>
		/// Formats A and B, in that order, with a format string loaded from resources.
		/// </summary>
		public override string ToString()
		{
			string text = ResourceStrings2.GetString(-923429254);
			return string.Format(text, A, B);
		}
	}
}
