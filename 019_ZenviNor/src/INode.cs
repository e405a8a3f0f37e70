/// <summary>
/// Node with a title, an enabled flag, an owner, a path, a key, metadata and a Duplicate method.
/// </summary>
internal interface INode
{
    string GetTitle();

    bool IsEnabled();

    void SetEnabled(bool enabled);

    IDocumentNode2 GetOwner();

    INode Duplicate();

    string GetPath();

    string GetKey();

    IStringList2 GetMetadata();
}
