using System;

/// <summary>
/// Marks an EMF record class with the signature it is read by: a record type, a comment identifier (with the public
/// comment's own identifier), or a record name.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
internal sealed class EmfRecordSignatureAttribute : Attribute
{
    private readonly object signature;
    private readonly int subSignature;

    public EmfRecordSignatureAttribute(object signature)
    {
        this.signature = signature;
    }

    public EmfRecordSignatureAttribute(object signature, int subSignature)
    {
        this.signature = signature;
        this.subSignature = subSignature;
    }

    public EmfRecordSignatureAttribute(string name)
    {
        this.signature = name;
    }
}
