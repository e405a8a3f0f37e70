/*
 * Parses a resource block holding a big-endian 16-bit count followed by that many big-endian
 * 32-bit layer IDs.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class LayerSelectionIdsLoader : IResourceReader
{
  public LayerSelectionIdsLoader()
  {
  }

  [SpecialName]
  public int GetBlockCount() => 1069;

  public ResourceBlock ParseBlock(byte[] data)
  {
    LayerSelectionIdsResource selectionIdsResource = new LayerSelectionIdsResource();
    selectionIdsResource.Count = BigEndianConverter.ReadInt16(data, 0);
    // The count is clamped to what the data can hold. A stored count of 10 in 14 bytes gives (14 -
    // 2) / 4 = 3 IDs, and a negative count gives none.
    int count = Math.Max(0, Math.Min((int) selectionIdsResource.Count, (data.Length - 2) / 4));
    selectionIdsResource.Count = (short) count;
    selectionIdsResource.LayerIds = new int[count];
    for (int index = 0; index < (int) selectionIdsResource.Count; ++index)
      selectionIdsResource.LayerIds[index] = BigEndianConverter.ReadInt32((IList<byte>) data, index * 4 + 2);
    return (ResourceBlock) selectionIdsResource;
  }
}
