/// <summary>
/// IFlagged extension where Link returns an INodeLink and Unlink takes another INodeLink.
/// </summary>
internal interface INodeLink : IFlagged
{
  INodeLink Link(INodeLink other);

  void Unlink(INodeLink other);
}
