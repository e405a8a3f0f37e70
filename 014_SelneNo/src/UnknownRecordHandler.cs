using SelneNo.FileFormats.Cdr.Objects;internal sealed class UnknownRecordHandler:CdrObjectReader{protected override void ReadObjectBody(
ChunkStreamReader chunk,CdrImageLoader context,CdrObject parent,int version){}}
