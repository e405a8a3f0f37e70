/// <summary>
/// Node that accepts a visitor and has a parent getter and setter as overloads.
/// </summary>
internal interface IDeepCopyable
{
    void Accept(NodeVisitor2 visitor);

    IDeepCopyable Parent();

    void Parent(IDeepCopyable parent);
}
