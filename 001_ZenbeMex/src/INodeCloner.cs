/// <summary>
/// Link in a singly linked chain: GetNext reads the following INodeCloner and SetNext replaces it.
/// </summary>
internal interface INodeCloner
{
  INodeCloner GetNext();

  void SetNext(INodeCloner next);
}
