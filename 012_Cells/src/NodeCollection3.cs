/*
 * Wraps an element set of Converter2 entries and returns it unchanged as its encoded identity.
 * Entries come in as an array, as an enumerable checked to hold only Converter2, or through Wrap
 * with an already parsed set; ToArray turns the stored elements back into Converter2 values.
 */
using System;
using System.Collections;

internal sealed class NodeCollection3 : SerializableBase {
    private readonly ElementSet items;
    private NodeCollection3(ElementSet b) {
        if (b == null) { 
            throw new ArgumentNullException(StringPool.Lookup(-188340894)); 
        }
        
        // Each element's identity goes through Converter2.GetInstance before the set is kept; the
        // converted values are discarded and the set itself is stored.
        foreach( SerializableBase e in b) {
            Converter2.GetInstance(e.GetIdentity());
        }
        
        this.items = b;
    }

    public NodeCollection3(params Converter2[] b) {
        if (b == null) { 
            throw new ArgumentNullException(StringPool.Lookup(-188340873)); 
        }
        
        // The array is used directly as SerializableBase entries of a new DER sequence.
        SerializableBase[] r = b;
        
        this.items = new DerSequence( r );
    }

    public NodeCollection3(IEnumerable b) {
        if (b == null) {
            throw new ArgumentNullException(StringPool.Lookup(-188340872));
        }
        // One entry of another type rejects the whole enumerable before anything is built.
        if (!ReaderHelper.AllOfType(b, typeof(Converter2))) {
            throw new ArgumentException(StringPool.Lookup(-188340915), StringPool.Lookup(-188340986)); 
        }

        this.items = new DerSequence( ElementCollection.FromEnumerable( b ) );
    }

    public static NodeCollection3 Wrap(object b) {
        // Null gives null, an existing instance is returned as is, and only element sets are
        // wrapped.
        if (b == null || b is NodeCollection3) {
            return (NodeCollection3) b;
        }

        if( b is ElementSet) {

            return new NodeCollection3((ElementSet) b);
        } 
        throw new ArgumentException(StringPool.Lookup(-188340981) + StreamUtil.GetTypeName(b), StringPool.Lookup(-188340799));
    }

    public Converter2[] ToArray() {
        // Count is read again on each loop pass, and a new array is built on every call.
        Converter2[] b = new Converter2[this.items.Count()];
        for (int i = 0; i < this.items.Count(); i++) {
            b[i] = Converter2.GetInstance(this.items[i]);
        }
        return b;
    }
        
    public override Asn1Object GetIdentity() {
        return this.items;
    }
}
