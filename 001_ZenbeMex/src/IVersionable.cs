/*
 * Doubly linked node with get and set for its previous and next nodes, an int order and a long
 * sequence. It can also check for and restore the default order.
 */
#nullable disable
internal interface IVersionable
{
  IVersionable GetPreviousNode();

  void SetPreviousNode(IVersionable node);

  IVersionable GetNextNode();

  void SetNextNode(IVersionable node);

  int GetOrder();

  void SetOrder(int order);

  long GetSequence();

  void SetSequence(long sequence);

  bool HasDefaultOrder();

  void ResetOrder();
}
