/*
 * A value node of kind sso.Int64 that holds a MethodBase. GetValue and ApplyValue read and replace
 * it as an object, and Clone copies the reference together with the aqtz() value. ApplyNode takes
 * both from another node whose pxo() is Int64.
 */
using System;
using System.Reflection;

internal sealed class MethodBaseReference : ValueNode2
{
    private MethodBase method;

    public MethodBaseReference() : base(sso.Int64)
    {

    }
    public MethodBase Method()
    {
        return this.method;
    }

    public void Method(MethodBase value)
    {
        method = value;
    }

    public IntPtr FunctionPointer()
    {
        // Requires Method to be set; a null method fails here.
        return this.Method().MethodHandle.GetFunctionPointer();
    }

    public override object GetValue()
    {
        return this.Method();
    }

    public override void ApplyValue(object value)
    {
        this.Method((MethodBase)value);
    }

    public override ValueNode2 ApplyNode(ValueNode2 node)
    {
        this.pxo(node.aqtz());
        if (node.pxo() == sso.Int64)
        {
            this.Method(((MethodBaseReference)node).Method());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    public override ValueNode2 Clone()
    {
        var copy = new MethodBaseReference();
        copy.Method(this.method);
        copy.pxo(this.aqtz());
        return copy;
    }
}
