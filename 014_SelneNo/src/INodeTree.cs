/// <summary>
/// Read-only tree node exposing its depth as a short, parent, first and last child, next sibling,
/// index, a float weight, name, path and label.
/// </summary>
internal interface INodeTree
{
    short GetDepth();
    INodeTree GetParent();
    INodeTree GetFirstChild();
    INodeTree GetLastChild();
    int GetIndex();
    float GetWeight();
    string GetName();
    string GetPath();
    INodeTree GetNext();
    string GetLabel();
}
