/*
 * A node in a U3D scene tree that holds a name, child nodes, a list of named matrix entries and a
 * block type. Write wraps the given values in a fresh ArithmeticBitReader and passes it to
 * WriteCore. Build runs BuildCore on a fresh RangeEncoder, reads out the encoded values, stamps
 * them with the block type as their step and returns them as a one-item list. Both core hooks are
 * empty here, so a subclass supplies what is actually read or written.
 */
using System.Collections.Generic;
using System.Text;


internal class TreeNode9
{
    private System.Collections.Generic.List<TreeNode9> children;

    private System.Collections.Generic.List<NamedMatrixEntry> attributes;

    protected U3dScene scene;

    protected string name;

    private U3dBlockType info;

    public TreeNode9(U3dScene a)
    {
        // The name starts empty rather than null, so GetName and ToString have text even before
        // SetName is called.
        name = string.Empty;
        scene = a;
        SetChildren(new System.Collections.Generic.List<TreeNode9>());
        SetAttributes(new System.Collections.Generic.List<NamedMatrixEntry>());
    }

    public U3dBlockType GetInfo()
    {
        return info;
    }

    protected void SetInfo(U3dBlockType a)
    {
        info = a;
    }

    public virtual string GetName()
    {
        return name;
    }

    public virtual void SetName(string a)
    {
        name = a;
    }

    public System.Collections.Generic.List<TreeNode9> GetChildren()
    {
        return children;
    }

    public void SetChildren(System.Collections.Generic.List<TreeNode9> a)
    {
        children = a;
    }

    public System.Collections.Generic.List<NamedMatrixEntry> GetAttributes()
    {
        return attributes;
    }

    public void SetAttributes(System.Collections.Generic.List<NamedMatrixEntry> a)
    {
        attributes = a;
    }

    public virtual void Write(IUnsignedValues a)
    {
        ArithmeticBitReader reader = new ArithmeticBitReader();
        reader.Reset(a);
        WriteCore(reader);
    }

    protected virtual void WriteCore(ArithmeticBitReader a)
    {
    }

    public virtual void Build(out System.Collections.Generic.List<IUnsignedValues> a)
    {
        // A new list is created on each call, so results from earlier calls are never shared or
        // appended to.
        a = new System.Collections.Generic.List<IUnsignedValues>();
        RangeEncoder encoder = new RangeEncoder();
        BuildCore(encoder);
        IUnsignedValues item;
        encoder.ReadValue(out item);
        // The block type is cast to uint as the step. If SetInfo has not been called, the enum's
        // default value of 0 is used.
        item.SetStep((uint)GetInfo());
        a.Add(item);
    }

    protected virtual void BuildCore(RangeEncoder a)
    {
    }

    public override string ToString()
    {
        return ResourceStrings2.GetString(-923423741) + GetName() + ResourceStrings2.GetString(-923309250);
    }
}
