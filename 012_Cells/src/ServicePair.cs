/*
 * Holds two required object identifiers and an optional third, read from or written as an ASN.1
 * sequence. Wrap returns null and existing instances unchanged and otherwise converts the input to
 * an ElementSet. The sequence constructor reads positions 0 and 1, and position 2 only when
 * present. GetIdentity writes the identifiers back in the same order.
 */
using System;

using System.Linq;

internal sealed class ServicePair : SerializableBase {
    private ObjectIdentifier firstTarget;

    private ObjectIdentifier secondTarget;

    private ObjectIdentifier thirdTarget;

    /// <summary>
    /// Only the third identifier may be null here; a null first or second identifier throws
    /// ArgumentNullException.
    /// </summary>
    public ServicePair(ObjectIdentifier version, ObjectIdentifier subject, ObjectIdentifier extra) {
        if (version == null) {
            throw new System.ArgumentNullException(StringPool.Lookup(-188338872));
        }
        if (subject == null) {
            throw new System.ArgumentNullException(StringPool.Lookup(-188338851));
        }
        this.firstTarget = version;
        this.secondTarget = subject;
        this.thirdTarget = extra;
    }
    [System.Obsolete("Use 'GetInstance' instead")]
    public ServicePair(ElementSet seq) {
        this.firstTarget = (ObjectIdentifier)seq[0];
        this.secondTarget = (ObjectIdentifier)seq[1];
        if (seq.Count() > 2) {
            this.thirdTarget = (ObjectIdentifier)seq[2];
        }
    }

    public static ServicePair Wrap(Source taggedObject, bool declaredExplicit) {
        return ServicePair.Wrap(ElementSet.FromAsn1Object(taggedObject, declaredExplicit));
    }

    public static ServicePair Wrap(object obj) {
        if (obj == null || obj is ServicePair) {
            return (ServicePair)obj;
        }
        return new ServicePair(ElementSet.FromObject(obj));
    }

    public ObjectIdentifier GetFirstTarget() {
        return firstTarget;
    }

    public ObjectIdentifier GetSecondTarget() {
        return secondTarget;
    }

    public ObjectIdentifier GetThirdTarget() {
        return thirdTarget;
    }

    public override Asn1Object GetIdentity() {
        ElementCollection items = new ElementCollection(firstTarget, secondTarget);
        items.AddOptional(thirdTarget);
        return new DerSequence(items);
    }
}
