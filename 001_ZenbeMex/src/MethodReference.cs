/*
 * Wraps a MethodBase as a value node of kind 21, exposing it as a generic value, through Combine
 * and Clone, and as a native function pointer.
 */
#pragma warning disable 1591

using System;
using System.Reflection;

sealed class MethodReference : ValueNode
{
    private MethodBase mMethod;

    public MethodReference()
        : base(21)
    {
    }

    public MethodBase GetMethod()
    {
        return mMethod;
    }

    public void SetMethod(MethodBase value)
    {
        mMethod = value;
    }

    public IntPtr GetFunctionPointer()
    {
        // Throws NullReferenceException when no method has been set.
        return GetMethod().MethodHandle.GetFunctionPointer();
    }

    public override object GetValue()
    {
        return GetMethod();
    }

    public override void SetValue(object value)
    {
        SetMethod((MethodBase)value);
    }

    public override ValueNode Combine(ValueNode src)
    {
        // The custom type is copied before the kind check, so a src of another kind still changes
        // it before the ArgumentOutOfRangeException.
        SetCustomType(src.GetCustomType());

        if (src.GetKind() == 21)
        {
            SetMethod(((MethodReference)src).GetMethod());
        }
        else
        {
            throw new System.ArgumentOutOfRangeException();
        }

        return this;
    }

    /// <summary>
    /// The clone refers to the same MethodBase and carries the same custom type.
    /// </summary>
    public override ValueNode Clone()
    {
        MethodReference result = new MethodReference();
        result.SetMethod(mMethod);
        result.SetCustomType(GetCustomType());
        return result;
    }
}
