using System;
using System.Collections;

/// <summary>
/// Wraps a sequence whose elements are read as SmimeCapability entries.
/// </summary>
internal sealed class AlgorithmSetWrapper : AsnEncodable {
    private EncodableSequence sequence;
    public AlgorithmSetWrapper(EncodableSequence sequence) {
        this.sequence = sequence;
    }
    public static readonly ObjectIdentifier CapabilityId1 = ObjectIdentifiers5.bteh;
    public static readonly ObjectIdentifier CapabilityId2 = ObjectIdentifiers5.btei;
    public static readonly ObjectIdentifier TripleDesCbc = ObjectIdentifiers5.SmimeCapabilityTripleDes;
    public static readonly ObjectIdentifier DesCbc = new ObjectIdentifier("1.3.14.3.2.7");
    public static readonly ObjectIdentifier CapabilityId5 = ObjectIdentifiers5.btcy;
    public static readonly ObjectIdentifier RC2Cbc = ObjectIdentifiers5.RC2Cbc;
    ///<summary>
    /// return a capabilities object from the given object.
    ///</summary>
    ///<param name="obj">
    /// the object we want converted.
    ///</param>
    ///<exception cref="System.ArgumentException">
    /// if the object cannot be converted.
    ///</exception>
    public static AlgorithmSetWrapper FromObject(object obj) {
        // A null argument gives null, and an existing wrapper is returned as it is.
        if (obj == null || obj is AlgorithmSetWrapper) {
            return (AlgorithmSetWrapper)obj;
        }
        if (obj is EncodableSequence) {
            return new AlgorithmSetWrapper((EncodableSequence)obj);
        }
        if (obj is LabelledPair) {
            // Element 0 of the pair's value must be an EncodableSequence, or the cast throws
            // InvalidCastException.
            return new AlgorithmSetWrapper((EncodableSequence)((LabelledPair)obj).GetValue()[0]);
        }
        string message = "unknown object in factory: " + obj.GetType().Name;
        throw new ArgumentException(message, "obj");
    }
    ///<summary>
    /// Return the associated capabilities with a specified type.
    ///</summary>
    ///<param name="oid">
    /// type oid associated with the capability we are interested in.
    ///</param>
    public System.Collections.ArrayList GetMatches(ObjectIdentifier oid) {
        // Each call builds a new list, so callers may change it freely.
        System.Collections.ArrayList list = new ArrayList();
        CollectMatches(oid, list);
        return list;
    }
    ///<summary>
    /// Return the associated capabilities with a specified type.
    ///</summary>
    ///<param name="oid">
    /// type oid associated with the capability we are interested in.
    ///</param>
    public IList GetMatchesList(ObjectIdentifier oid) {
        // Same matching as GetMatches, but the list comes from EnvironmentHelpers.NewList.
        System.Collections.IList list = EnvironmentHelpers.NewList();
        CollectMatches(oid, list);
        return list;
    }
    private void CollectMatches(ObjectIdentifier oid, System.Collections.IList list) {
        // A null oid returns every capability. Otherwise only those whose id equals oid are
        // returned, in sequence order.
        if (oid != null) {
            foreach (object o in sequence) {
                SmimeCapability capability = SmimeCapability.FromObject(o);
                if (oid.Equals(capability.GetCapabilityId())) {
                    list.Add(capability);
                }
            }
        } else {
            foreach (object o in sequence) {
                SmimeCapability capability = SmimeCapability.FromObject(o);
                list.Add(capability);
            }
        }
    }
    public override PdfObject GetContent() {
        // The content is the wrapped sequence itself, with no re-encoding.
        return sequence;
    }
}
