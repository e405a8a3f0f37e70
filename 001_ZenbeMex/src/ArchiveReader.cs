/*
 * Wraps exactly one inner node, chosen by whichever constructor ran, and forwards certificate
 * conversion to it. Wrap turns an arbitrary node into a reader by trying conversions in a fixed
 * order, and GetInnerObject converts a stream-backed inner node on demand.
 */
using System;

internal sealed class ArchiveReader : NodeBase2, Asn1Tagged {
   private readonly NodeBase2 inner;

   public ArchiveReader(TwoPartValue value) {
      this.inner = value ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928471));
   }

   public ArchiveReader(Identifier2 identifier) {
      this.inner = new CurveFactory(false, 0, identifier);
   }

   [Obsolete("Use constructor taking a \'SubjectKeyIdentifier\' instead")]
   public ArchiveReader(ByteSource2 source) {
      this.inner = new CurveFactory(false, 0, source);
   }

   [Obsolete("Will be removed")]
   public ArchiveReader(AsnObject value) {
      this.inner = value ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928474));
   }

   /// <summary>
   /// Checks run in order and the first match wins: an existing reader is returned as is, then a
   /// two-part value, then a tagged stream containing column 0, then a raw byte source, then a
   /// plain AsnObject. Any other node yields null, while a null node throws.
   /// </summary>
   public static ArchiveReader Wrap(NodeBase2 node) {
      if(node == null) {
         throw new ArgumentNullException(StringTable2.Lookup(-2077928941));
      } else if(node is ArchiveReader) {
         return (ArchiveReader)node;
      } else {
         TwoPartValue pair = TwoPartValue.FromFug(node);
         if(pair != null) {
            return new ArchiveReader(pair);
         } else {
            SourceStream tagged = SourceStream.AsTagged(node);
            if(tagged != null && tagged.ContainsColumn(0)) {
               return new ArchiveReader(Identifier2.FromPrimitive(tagged, false));
            } else if(node is ByteSource2) {
               return new ArchiveReader((ByteSource2)node);
            } else {
               return node is AsnObject ? new ArchiveReader((AsnObject)node) : null;
            }
         }
      }
   }

   public bool IsSequenceEncoded() {
      return this.inner is SourceStream;
   }

   public NodeBase2 GetInnerObject() {
      SourceStream stream = this.inner as SourceStream;
      return (NodeBase2)(stream != null ? ByteSource2.cqyu(stream, false) : this.inner);
   }

   public override AsnObject ToCertificate() {
      return this.inner.zip();
   }
}
