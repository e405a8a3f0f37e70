/// <summary>
/// A singly linked node holding an int and the next node, both changeable after construction.
/// </summary>
internal sealed class IntNode
{
		private int value;
		private IntNode next;

		internal IntNode(int value, IntNode next)
		{
			this.value = value;
			this.next = next;
		}

		internal int GetValue()
		{
			return value;
		}

		internal void SetValue(int newValue)
		{
			value = newValue;
		}

		internal IntNode GetNext()
		{
			return next;
		}

		internal void SetNext(IntNode node)
		{
			next = node;
		}
}
