/*
 * Holds a signed structure of three parts (header, algorithm body, signature bytes) and converts
 * it to and from an ordered three-element sequence. Instances come from the parts directly, from a
 * sequence, from a tagged source, or through FromObject. GetDataHandle writes the parts back in
 * the order they were read.
 */
using System;

internal class SignedEnvelope2 : DocumentHandleBase {
    protected WrappedContainer HeaderPart;
    protected Binding BodyPart;
    protected CategoryFilter SignaturePart;
    protected SignedEnvelope2() {
    }
    public SignedEnvelope2(WrappedContainer header, Binding body, CategoryFilter signature) {
        HeaderPart = header;
        BodyPart = body;
        SignaturePart = signature;
    }
    internal SignedEnvelope2(ValueList2 sequence) {
        // Any count other than three is rejected before any element is read, so no part is left
        // unset.
        if (sequence.Count != 3) {
            throw new ArgumentException(StringTable.Decode(1245982646), StringTable.Decode(1245982595));
        }
        HeaderPart = WrappedContainer.FromObject(sequence[0]);
        BodyPart = Binding.FromObject((object)sequence[1]);
        SignaturePart = CategoryFilter.FromObject(sequence[2]);
    }
    /// <summary>
    /// Returns null for null, the same instance when obj already is one, and otherwise parses obj
    /// as a sequence.
    /// </summary>
    public static SignedEnvelope2 FromObject(object obj) {
        if (obj == null) {
            return null;
        }
        SignedEnvelope2 existing = obj as SignedEnvelope2;
        if (existing != null) {
            return existing;
        }
        return new SignedEnvelope2(ValueList2.FromObject(obj));
    }
    public static SignedEnvelope2 FromReader(ValueSource2 source, bool explicitly) {
        return new SignedEnvelope2(ValueList2.FromSource(source, explicitly));
    }
    public static SignedEnvelope2 FromReaderChecked(ValueSource2 source, bool explicitly) {
        return new SignedEnvelope2(ValueList2.FromSourceChecked(source, explicitly));
    }
    public WrappedContainer GetHeader() {
        return HeaderPart;
    }
    public Binding GetBody() {
        return BodyPart;
    }
    public CategoryFilter GetSignature() {
        return SignaturePart;
    }
    public byte[] GetSignatureBytes() {
        return SignaturePart.GetOctets();
    }
    /// <summary>
    /// This order must match the constructor's indices 0, 1 and 2, or a decoded copy would mix up
    /// its parts.
    /// </summary>
    public override Asn1Object GetDataHandle() {
        return new ItemList2(new DocumentHandleBase[] { HeaderPart, BodyPart, SignaturePart });
    }
}
