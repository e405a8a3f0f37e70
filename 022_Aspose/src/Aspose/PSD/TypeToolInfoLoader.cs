/*
 * Recognises a resource by a fixed integer key and reads it as a unit structure. After the key
 * come a 4-byte value, converted to an int and cast to UnitTypes, and then an 8-byte value,
 * converted to a double.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD
{
    internal sealed class TypeToolInfoLoader : ResourceLoaderBase
    {
        public TypeToolInfoLoader()
        {
        }

        public override bool CanLoad(StreamContainer container)
        {
            // Load reads with this same key, so the two values must change together.
            return ResourceLoaderBase.CheckKey(container, 1433302086);
        }

        public override OSTypeStructure Load(StreamContainer container)
        {
            return new UnitStructure(ResourceLoaderBase.ReadKey(container, typeof(UnitStructure), 1433302086))
            {
                // The unit type is read first and the value second, and this order matches the
                // bytes in the stream.
                UnitType = (UnitTypes)ByteReader.ToInt32((IList<byte>)TextEncodingHolder2.ReadBytes(container, 4L), 0), 
                Value = ByteReader.ToDouble(TextEncodingHolder2.ReadBytes(container, 8L), 0)
            };
        }
    }
}
