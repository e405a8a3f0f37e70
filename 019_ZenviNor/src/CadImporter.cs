/*
 * Loads a CAD image: the static constructor registers an entry with HandlerRegistry2, CanLoad
 * checks the stream signature, and Load reads entities, layers and block definitions into a new
 * EldeTix.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;

internal sealed class CadImporter : IImageLoader2
{
  static CadImporter()
  {
    HandlerRegistry2.RegisterEntry(12, 1173713, 2834728, -16394);
  }

  public Image Load(StreamContainer stream, LoadOptions options)
  {
    HandlerRegistry2.DisposeStream<EldeTix>(stream, 12);
    CadEntityReader4 reader = new CadEntityReader4();
    reader.Read(stream);
    EldeTix image = new EldeTix();
    image.EntityList = new CadEntityList2(reader.GetEntities());
    image.Layers = reader.GetLayers();
    image.BlockEntities = reader.GetBlockDictionary();
    return image;
  }

  public bool CanLoad(StreamContainer stream, LoadOptions options)
  {
    // A fresh reader is used, so this check shares no state with Load.
    CadEntityReader4 reader = new CadEntityReader4();
    return reader.IsSignatureValid(stream);
  }
}
