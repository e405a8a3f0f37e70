/// <summary>
/// Singly linked list node that pairs a NodePayload with the next node.
/// </summary>
internal sealed class ListNode
{
	public NodePayload Data;

	public ListNode Next;

	public ListNode() {}
}
