/*
 * Content value that returns the GraphicGroup given at construction as its content and reports
 * metadata kind Context.
 */
using System;

[Serializable]
internal sealed class WrappedValue4 : ContentBase
{
    private readonly GraphicGroup _exception;

    public WrappedValue4(GraphicGroup exception)
    {
        this._exception = exception;
    }

    public override object GetContent()
    {
        return this._exception;
    }

    public override ValueKind8 GetMetadata() => ValueKind8.Context;
}
