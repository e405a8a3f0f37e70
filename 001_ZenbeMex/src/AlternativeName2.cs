/*
 * Holds one of three forms of a name node behind a single NodeBase2: a TwoPartValue kept as is, or
 * an Identifier2 or xdb value placed in a CurveFactory under tag 0 or tag 1. Wrap turns a general
 * node into this type by trying the TwoPartValue form first and then tags 0 and 1. The As
 * accessors reverse this by checking the stored node's form and tag. zip passes encoding straight
 * to the stored node.
 */
using System;
internal sealed class AlternativeName2 : NodeBase2, Asn1Tagged {
    private readonly NodeBase2 inner;
    public AlternativeName2(TwoPartValue value) {
        inner = value ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077929048));
    }
    public AlternativeName2(Identifier2 identifier) {
        inner = new CurveFactory(false, 0, identifier);
    }
    public AlternativeName2(xdb value) {
        inner = new CurveFactory(false, 1, value);
    }
    public static AlternativeName2 Wrap(NodeBase2 node) {
        if (node == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077929051));
        }
        if (node is AlternativeName2 existing) {
            return existing;
        }
        TwoPartValue pair = TwoPartValue.FromFug(node);
        if (pair != null) {
            return new AlternativeName2(pair);
        }
        SourceStream tagged = SourceStream.acex(node);
        if (tagged != null) {
            if (tagged.acfb(0)) {
                return new AlternativeName2(Identifier2.FromPrimitive(tagged, false));
            }
            if (tagged.acfb(1)) {
                return new AlternativeName2(xdb.eyuj(tagged, false));
            }
        }
        // A node that matches none of the forms returns null rather than throwing. This includes a
        // tagged node whose tag is neither 0 nor 1.
        return null;
    }
    public NodeBase2 Unwrap() {
        return inner;
    }
    public TwoPartValue AsDirectory() {
        return inner as TwoPartValue;
    }
    public Identifier2 AsTagZero() {
        if (inner is SourceStream tagged && tagged.acfb(0)) {
            return Identifier2.FromAsn1(tagged, false);
        }
        return null;
    }
    public xdb AsTagOne() {
        if (inner is SourceStream tagged && tagged.acfb(1)) {
            return xdb.eyui(tagged, false);
        }
        return null;
    }
    public override AsnObject zip() {
        return inner.zip();
    }
}
