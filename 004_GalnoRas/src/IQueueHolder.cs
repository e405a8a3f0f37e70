/// <summary>
/// Exposes a tree of queued document nodes and accepts an HTML DOM.
/// </summary>
internal interface IQueueHolder
{
    TreeNode2<DocumentNode2> GetQueue();

    void SetDom(HtmlDom2 dom);
}
