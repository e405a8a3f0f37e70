/*
 * Holds a result that is read as a StyleNode tree and set from an HtmlDom.
 */
using Newtonsoft.Json;

internal interface IResultHolder
{
	TreeNode7<StyleNode> Result();

	void SetResult(HtmlDom result);
}
