/// <summary>
/// Builds record type 494 from a comment: the buffer is 32 bytes plus two per character of author,
/// name, text and, for format 2, initials; bounds fill the start, strings follow from offset 16,
/// and other formats skip four bytes instead of initials.
/// </summary>
internal sealed class AuthTokenPacketWriter:RecordBase3{internal AuthTokenPacketWriter(){recordType=494;}internal void WriteAuthPacket(CommentInfo info){int size=32;if(info.Author!=null){size+=info.Author.Length*2;}string text=info.Date.GetText();if(text!=null){size+=text.Length*2;}if(info.Date.GetName()!=null){size+=info.Date.GetName().Length*2;}if(info.Format==2){size+=info.Date.GetInitials().Length*2;}data=new byte[size];BinaryCodec.WriteBounds(info.Date.GetBounds(),data,0);int offset=16;offset=BinaryCodec.WriteNullableString(data,offset,info.Author);if(info.Format==2){offset=BinaryCodec.WriteString(data,offset,info.Date.GetInitials());}else{offset+=4;}offset=BinaryCodec.WriteString(data,offset,info.Date.GetName());offset=BinaryCodec.WriteString(data,offset,text);}}
