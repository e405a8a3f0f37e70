/*
 * Reads the TIFF data types at an offset by trying a fixed, shared list of readers in turn. The
 * first reader that returns true supplies the result array; if none does, the result is null.
 */
namespace ZenviNor.FileFormats.Tiff
{
    using System.Collections.Generic;
    using ZenviNor.FileFormats.Tiff.FileManagement;
    
    internal static class TiffDataTypeReaderRegistry
    {
        private static System.Collections.Generic.List<IDirectoryReader> readers;
        
        static TiffDataTypeReaderRegistry()
        {
            readers = new System.Collections.Generic.List<IDirectoryReader>(){new TiffTagSetReader(), new TiffFormatDetector(), new TiffSignatureDetector(), new TiffMagicReader(), new TiffRationalReader(), new TiffDataTypeReader(), new TiffDataTypeListReader()};
        }
        
        public static ZenviNor.FileFormats.Tiff.TiffDataType[] ReadDataTypes(ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader streamReader, long offset)
        {
            System.Collections.Generic.List<ZenviNor.FileFormats.Tiff.TiffDataType> dataTypes = new System.Collections.Generic.List<ZenviNor.FileFormats.Tiff.TiffDataType>();
            foreach (IDirectoryReader reader in readers)
            {
                // dataTypes is not cleared between readers, so anything a reader adds before
                // returning false is still there for the next one.
                if (reader.ReadEntries(streamReader, offset, dataTypes))
                {
                    return dataTypes.ToArray();
                }
            }
            
            return null;
        }
    }
}
