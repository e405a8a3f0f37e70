/*
 * Pairs an object identifier with DER octets and encodes them as a two-element DER sequence,
 * identifier first.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
internal sealed class ValuePair4 : AsnEncodable
{
        private ObjectIdentifier identifier;
        private DerOctets2 octets;
        public ObjectIdentifier GetFirst() => this.identifier;
        public DerOctets2 GetSecond() => this.octets;
        public ValuePair4(ObjectIdentifier identifier, DerOctets2 octets)
        {
            this.identifier = identifier;
            this.octets = octets;
        }
        public ValuePair4(EncodableSequence sequence)
        {
            // Reads the first two elements in the order GetContent writes them, so an encoded pair
            // reads back unchanged; elements of other types throw InvalidCastException at the
            // casts.
            IEnumerator enumerator = sequence.GetEnumerator();
            enumerator.MoveNext();
            identifier = (ObjectIdentifier)enumerator.Current;
            enumerator.MoveNext();
            octets = (DerOctets2)enumerator.Current;
        }
        public override PdfObject GetContent() => (PdfObject)new DerSequence((AsnEncodable[])new AsnEncodable[2]
        {
        (AsnEncodable) this.identifier,
        (AsnEncodable) this.octets
        });
}
