/// <summary>
/// Produces a string for a given Node.
/// </summary>
internal interface INodeText
{
	string GetNodeText(ZenbeMex.Node node);
}
