/*
 * Content value that reports its metadata kind as Code and adds nothing else.
 */
using System;

[Serializable]
internal sealed class UnsupportedValue : ContentBase
{
    public override ValueKind8 GetMetadata() => ValueKind8.Code;
}
