/*
 * A parity condition built from a context and an index that reports NodeType2.None as its kind.
 */
namespace ZenbeMex
{
	internal sealed class PositionedItem : ParityConditionBase
	{
		public PositionedItem(Context context, int index) : base(context, index)
		{
		}

		internal override NodeType2 Kind
		{
			get
			{
				return NodeType2.None;
			}
		}
	}
}
