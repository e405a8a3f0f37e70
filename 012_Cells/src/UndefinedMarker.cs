/*
 * Encodes an object to this writer. A null becomes an ASN.1 null, an Asn1Object encodes itself,
 * and a SerializableBase is written through the object returned by GetIdentity. Any other type
 * throws an IOException.
 */
using System;
using System.IO;

		/// <summary>
		/// Writes ASN.1 objects to the underlying output.
		/// </summary>
		internal sealed class UndefinedMarker: TaggedWriter {
		[Obsolete("Use version taking an Asn1Encodable arg instead")]
		public override void WriteObject(object obj) {		
			if (obj == null) {
				WriteNull();
				return;
			}
			if (obj is Asn1Object) {
				((Asn1Object) obj).Encode(this);
				return;
			}
			if (obj is SerializableBase) {
				((SerializableBase) obj).GetIdentity().Encode(this);
				return;
			}
			throw new IOException(StringPool.Lookup(-188222375));
		}
	}
