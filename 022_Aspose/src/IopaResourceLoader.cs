/*
 * Recognises a layer resource by two big-endian 32-bit constants in its first 8 bytes and reads
 * the length-prefixed payload after them into an IopaResource.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
internal sealed class IopaResourceLoader : ILayerResourceLoader {
public IopaResourceLoader() : base() {
}

public bool CanLoad(StreamContainer stream, int resourceSize) {
bool canLoad = false;
byte[] header = new byte[8];
if (stream.Read(header) == 8) {
int signature = BigEndianConverter.ReadInt32((IList<byte>)header, 0);
int key = BigEndianConverter.ReadInt32((IList<byte>)header, 4);
canLoad = signature == 943868237 && 1766813793 == key;
}
return canLoad;
}

public LayerResource Load(StreamContainer stream, int resourceSize) {
// Seeks from the stream start, so the resource must begin at offset 0.
stream.Seek(8L, SeekOrigin.Begin);
byte[] lengthBytes = PsdStringIO.ReadBytes(stream, 4L);
int length = BigEndianConverter.ReadInt32((IList<byte>)lengthBytes, 0);
// Negative lengths and lengths past the end of the stream are rejected before any buffer is
// allocated.
if (length < 0 || (long)length > stream.Length - stream.Position) {
throw new System.IO.InvalidDataException();
}
byte[] data = PsdStringIO.ReadBytes(stream, (long)length);
IopaResource resource = new IopaResource(data);
return resource;
}
}
