/*
 * Wraps a reflected MethodBase as a Copyable with type code 21. Value gets and sets that method.
 * Clone copies the method and lfv() into a new instance, and CopyFrom accepts only sources whose
 * d() is 21.
 */
using System;
using System.Reflection;

internal sealed class MethodRef : Copyable
{
    private MethodBase method = null;

    public MethodRef() : base(21)
    {
    }

    public System.Reflection.MethodBase Method()
    {
        return this.method;
    }

    public void Method(System.Reflection.MethodBase method)
    {
        this.method = method;
    }

    public IntPtr FunctionPointer()
    {
        // With no method set, Method() returns null and reading MethodHandle throws
        // NullReferenceException.
        return this.Method().MethodHandle.GetFunctionPointer();
    }

    public override Object Value
    {
        get { return this.Method(); }
        set { this.Method((MethodBase)value); }
    }

    public override Copyable CopyFrom(Copyable source)
    {
        this.d(source.lfv());
        if (source.d() == 21)
        {
            this.Method(((MethodRef)source).Method());
        }
        else
        {
            // Any other type code throws, but only after d(source.lfv()) has already run on this
            // instance.
            throw (new ArgumentOutOfRangeException());
        }

        return this;
    }

    public override Copyable Clone()
    {
        MethodRef copy = new MethodRef();
        copy.Method(this.method);
        copy.d(this.lfv());
        return copy;
    }
}
