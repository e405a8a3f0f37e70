/*
 * A character range stored as a first index and a length, with no check that either one is
 * non-negative.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusCharacterRange : EmfPlusStructureObjectType
	{
		private int first;

		private int length;

		public int First
		{
			get
			{
				return first;
			}
			set
			{
				first = value;
			}
		}

		public int Length
		{
			get
			{
				return length;
			}
			set
			{
				length = value;
			}
		}
	}
}
