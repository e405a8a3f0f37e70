/*
 * Maps a name to a new PixelDataSource by comparing it, in order, with fixed StringTable entries
 * and constructing the first match. A null or empty name raises ArgumentException; a name that
 * matches none raises NotSupportedException naming it.
 */
using System;

static class NamedObjectFactory {

  public static PixelDataSource CreateObjectFromName(string name) {
    if (string.IsNullOrEmpty(name))  {
      throw new ArgumentException(StringTable.GetString(1523034400));
    } 
    
    if (name == StringTable.GetString(1522693160)) return new OneShotByteReader();
    if (name == StringTable.GetString(1522693360)) return new CompressedDataExtractor();
    if (name == StringTable.GetString(1522693338)) return new ImageBytesProvider();
    if (name == StringTable.GetString(1522693322)) return new RleStreamDecoder();
    if (name == StringTable.GetString(1522693124)) return new jbq();
    if (name == StringTable.GetString(1522693280)) return new DefaultContext();
    if (name == StringTable.GetString(1522693359)) return new CaptureSettings();

    throw new NotSupportedException(string.Format(StringTable.GetString(1522693266), name));
  }

}
