/*
 * Holds a raw byte payload; ReadFields writes the record's signature through WriteSignature and
 * then the payload bytes to the given container.
 */
using System;
using System.Runtime.CompilerServices;
using SelneNo;

[Configuration(FormatKind.Serializable)]
[Label]
internal abstract class BinaryRecordBase : ImageHeaderBase {
    private byte[] payload;

    protected BinaryRecordBase() {
    }

    [SpecialName]
    public override int GetSignature() {
        return 943868237;
    }

    [Serialized]
    protected byte[] Payload {
        get {
            return this.payload;
        }
        set {
            this.payload = value;
        }
    }

    public override void ReadFields(StreamContainer a, int b) {
        this.WriteSignature(a);
        a.Write(this.Payload);
    }
}
