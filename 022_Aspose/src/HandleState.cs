/*
 * Value node that stores one IntPtr handle, exposed through the Handle getter and setter and the
 * ApplyValue property. Clone copies the handle and the name into a new node. ApplyNode copies the
 * name and a numeric payload from another node, choosing the cast by the node's kind code and
 * converting the payload to IntPtr.
 */
using System;

/// <summary>
/// Value node that holds a native handle.
/// </summary>
internal sealed class HandleState : ValueNode2
{
    private IntPtr handle;

    /// <summary>
    /// The base is given 0, and ApplyNode treats a node of kind 0 as another HandleState.
    /// </summary>
    public HandleState() : base(0)
    {
    }

    public IntPtr Handle()
    {
        return handle;
    }

    public void Handle(IntPtr value)
    {
        handle = value;
    }

    public override ValueNode2 Clone()
    {
        HandleState copy = new HandleState();
        copy.Handle(handle);
        copy.SetName(GetName());
        return copy;
    }

    public override object ApplyValue
    {
        get { return Handle(); }
        // Unboxes directly, so a value that isn't a boxed IntPtr throws InvalidCastException.
        set { Handle((IntPtr)value); }
    }

    public override ValueNode2 ApplyNode(ValueNode2 node)
    {
        // The name is copied before the kind is checked, so an unsupported kind still renames this
        // node before throwing.
        this.SetName(node.GetName());
        int kind = node.GetKind();
        switch (kind)
        {
            case 0:
                Handle(((HandleState)node).Handle());
                break;
            case 12:
                Handle((IntPtr)(int)((ByteVariant)node).GetValue());
                break;
            case 26:
                Handle((IntPtr)(int)((ShortVariant)node).GetShort());
                break;
            case 1:
                Handle((IntPtr)((ChildSettings)node).GetValue());
                break;
            case 17:
                Handle((IntPtr)(int)((DoubleVariant)node).GetValue());
                break;
            case 16:
                Handle((IntPtr)(int)((Int16Variant)node).GetValue());
                break;
            case 3:
                Handle((IntPtr)(long)((UIntVariant)node).Value());
                break;
            case 13:
                Handle((IntPtr)((Int64Value)node).GetValue());
                break;
            case 14:
                Handle((IntPtr)(long)((DecimsytaFennt)node).GetValue());
                break;
            case 7:
                Handle((IntPtr)((ValueNode)node).StoredValue());
                break;
            case 22:
                // The float is cast to long, dropping any fraction, so 7.9 becomes handle 7.
                Handle((IntPtr)(long)((FloatVariant)node).GetFloatValue());
                break;
            case 19:
                Handle(new IntPtr(Convert.ToInt64(((NumericValue)node).GetNumber())));
                break;
            case 8:
                Handle((IntPtr)(long)((NumericValue2)node).Value());
                break;
            case 21:
                MethodBaseReference reference = (MethodBaseReference)node;
                Handle(reference.FunctionPointer());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
