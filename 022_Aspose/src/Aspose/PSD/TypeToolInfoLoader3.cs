/*
 * Recognizes an enumerated descriptor entry by a fixed key and builds an
 * EnumeratedDescriptorStructure from three ids read in sequence.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD
{
  internal sealed class TypeToolInfoLoader3 : ResourceLoaderBase
  {
    /// <summary>
    /// CanLoad and Load use the same key constant, so both methods must change together.
    /// </summary>
    public override bool CanLoad(StreamContainer stream) => ResourceLoaderBase.CheckKey(stream, 1701737837);

    public override OSTypeStructure Load(StreamContainer stream)
    {
      // Reads the descriptor class id with the same key, then reads two keys for the type and
      // enumeration ids, in that order.
      ClassID descriptorClassId = ResourceLoaderBase.ReadClassId(stream, typeof (EnumeratedDescriptorStructure), 1701737837);
      ClassID typeStructureId = new ClassID(TextEncodingHolder2.ReadKey(stream));
      ClassID enumerationType = new ClassID(TextEncodingHolder2.ReadKey(stream));
      return (OSTypeStructure) new EnumeratedDescriptorStructure(descriptorClassId, typeStructureId, enumerationType);
    }
  }
}
