/*
 * Contract that turns a ZenbeMex Node into an HTML string.
 */
using ZenbeMex;

internal interface INodeNamer
{
  string ToHtml(Node node);
}
