/*
 * Reads and writes a RenderState7 whose optional parts are selected by bits of a Font value: bit 1
 * the context block, bit 2 the frame data block, always context first. Both sides must use the
 * same flags, or the stream falls out of step; with flags 2 only the frame is written, with 0
 * nothing.
 */
using System.IO;

    internal static class FlagSerializer2
    {
        public static RenderState7 ReadFlaggedRecord(Font hatchStyle, BinaryReader reader)
        {
            var hatchDefinitionReactorAssociation = new RenderState7();
            if (((uint)hatchStyle & 1U) > 0)
                hatchDefinitionReactorAssociation.SetContext(BlockSerializer3.ReadBlock(reader));
            if (((uint)hatchStyle & 2U) > 0)
                hatchDefinitionReactorAssociation.SetFrame(CadDataSerializer.ReadDataBlock(reader));
            return hatchDefinitionReactorAssociation;
        }

        public static void WriteFlaggedRecord(
          RenderState7 hatchDefinitionReactorAssociation,
          Font hatchStyle,
          BinaryWriter writer)
        {
            if (((uint)hatchStyle & 1U) > 0)
                BlockSerializer3.WriteBlock(hatchDefinitionReactorAssociation.GetContext(), writer);
            if (((uint)hatchStyle & 2U) <= 0)
                return;
            CadDataSerializer.WriteDataBlock(hatchDefinitionReactorAssociation.GetFrame(), writer);
        }
  }
