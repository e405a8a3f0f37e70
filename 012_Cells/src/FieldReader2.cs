/*
 * Reads a length-prefixed message of tagged fields: field 1 sets id from a varint, field 2 reads a
 * nested Header2, other fields are skipped by wire type, and field number 0 ends the loop.
 */
using System.Runtime.CompilerServices;
internal sealed class FieldReader2 {
 internal uint id;
 internal Header2 header;
 internal void ReadFrom(ByteReader2 reader) {
  reader.ReadLengthPrefix();
  while(true) {
   var token=reader.ReadTagWire();
   switch(token.fieldNumber) {
    case 0: {
      return;
    }
    case 1: {
     id=reader.ReadVarUInt32();
     continue;
    }
    case 2: {
     header=Header2.Read(reader);
     continue;
    }
    default: {
     reader.SkipField(token.wireType);
     continue;
    }
   }
  }
 }
}
