/*
 * Processes one Node per call to Handle for implementers.
 */
using ZenbeMex;

#nullable disable
internal interface INodeHandler
{
  void Handle(Node node);
}
