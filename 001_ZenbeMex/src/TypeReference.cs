/*
 * Pairs a required algorithm identifier with optional parameters and encodes them as a DER
 * sequence. FromObject returns null for null, returns an existing instance as is, and reads
 * anything else as a sequence. The two Source2 factories take an explicit flag, and the fallback
 * one reads through Asn1Sequence.GetOptional.
 */
using System;

internal sealed class TypeReference : Asn1Encodable {
    private readonly AlgorithmParameters secondary;
    private readonly AlgorithmIdentifier2 primary;

    public TypeReference(AlgorithmIdentifier2 primary)
        : this(primary, null) {
    }

    public TypeReference(AlgorithmIdentifier2 primary, AlgorithmParameters secondary) {
        // The identifier is required; the parameters may be null.
        this.primary = primary ?? throw new ArgumentNullException(StringTable.GetString(1245988210));
        this.secondary = secondary;
    }

    public static TypeReference FromObject(object obj) {
        if (obj == null) {
            return null;
        }

        if (obj is TypeReference reference) {
            return reference;
        }

        return new TypeReference(Asn1Sequence.GetInstance(obj));
    }

    public static TypeReference FromHandle(Source2 source, bool explicitly) {
        return new TypeReference(Asn1Sequence.GetInstance(source, explicitly));
    }

    public static TypeReference FromHandleWithFallback(Source2 source, bool explicitly) {
        return new TypeReference(Asn1Sequence.GetOptional(source, explicitly));
    }

    public AlgorithmIdentifier2 Primary() {
        return this.primary;
    }

    public AlgorithmParameters Secondary() {
        return this.secondary;
    }

    public override Asn1Object CreateExpression() {
        if (this.secondary != null) {
            // Parameters, when present, are written before the identifier; without them the
            // sequence holds the identifier alone.
            return new DerSequence(this.secondary, this.primary);
        }

        return new DerSequence(this.primary);
    }
}
