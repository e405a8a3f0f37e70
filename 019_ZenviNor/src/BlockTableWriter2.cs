/*
 * Writes the image's block dictionary as a section of block records. Render emits an opening code
 * 0 and code 2 pair, hands each dictionary entry to WriteBlock, then emits a closing code 0
 * string. If the dictionary is null or empty, it writes nothing. WriteBlock writes, in order, a
 * block header, the block's entities taken from the image's entity list, and a matching end-block
 * record. Everything goes through one CadFileWriter, so the output order follows the call order.
 */
using System.Collections;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed partial class BlockTableWriter2 : IEldeTixRenderer
{
    public void Render(EldeTix image, CadFileWriter writer)
    {
        CadBlockDictionary blocks = image.GetBlocks();
        // Checking for null and a zero count means no empty section wrapper ever appears in the
        // output.
        if (blocks != null && blocks.Count > 0)
        {
            writer.WriteAttribute(0, ResourceStrings2.GetString(-923320075));
            writer.WriteAttribute(2, ResourceStrings2.GetString(-923320118));
            // Entries are written in the dictionary's enumeration order. Each value must be a
            // CadBlockEntity, or the cast in WriteBlock throws.
            foreach (DictionaryEntry block in blocks)
                WriteBlock(block, image.EntityList, writer);
            writer.WriteAttribute(0, ResourceStrings2.GetString(-923320121));
        }
    }

    private void WriteBlock(DictionaryEntry entry, CadEntityList2 entities, CadFileWriter writer)
    {
        CadBlockEntity blckT = (CadBlockEntity)entry.Value;
        // A block with a null or empty name is skipped whole: header, entities and end record. The
        // section can therefore hold fewer blocks than the dictionary's count.
        if (string.IsNullOrEmpty(blckT.Name)) return;

        writer.WriteAttribute(0, ResourceStrings2.GetString(-923320099));
        writer.WriteAttribute(CadEntityAttribute.Cad005, blckT.BlockHandle);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad330, blckT.SoftOwner);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923320159));
        // Code 67 appears only for model-segregated blocks; otherwise the line is left out
        // entirely.
        if (blckT.BlockModelSegregated)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad067, ResourceStrings2.GetString(-923326934));
        }
        writer.WriteAttribute(CadEntityAttribute.Cad008, blckT.LayerName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad006, blckT.Attribute6);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad048, blckT.BlockAttribute48);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad062, blckT.BlockAttribute62);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad420, blckT.BlockAttribute420);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad370, blckT.BlockAttribute370);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923320144));
        writer.WriteAttribute(CadEntityAttribute.Cad002, blckT.Name);
        writer.WriteAttribute(CadEntityAttribute.Cad070, blckT.Flags);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad071, blckT.Attribute71);
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, blckT.BasePoint);
        // The block name goes out twice, first under code 2 and again here under code 3.
        writer.WriteAttribute(3, blckT.Name);
        writer.WriteAttribute(CadEntityAttribute.Cad001, blckT.XRefPathName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad004, blckT.Description);
        writer.WriteXdata(blckT.XdataContainer);

        // The entities are written between the header and the end record, which places them inside
        // this block.
        IEnumerable<CadEntityBase> enumerable = GetBlockEntities(blckT, entities);
        writer.Entities.WriteEntityCollection(enumerable, writer);
        
        //END BLOCK
        writer.WriteAttribute(0, ResourceStrings2.GetString(-923320181));
        // The end record uses its own handle, layer and optional codes, stored apart from the
        // header's. It reuses SoftOwner, so both records name the same owner.
        writer.WriteAttribute(CadEntityAttribute.Cad005, blckT.EndBlockHandle);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad330, blckT.SoftOwner);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923320159));
        if (blckT.EndBlockModelSegregated)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad067, ResourceStrings2.GetString(-923326934));
        }
        writer.WriteAttribute(CadEntityAttribute.Cad008, blckT.EndBlockLayerName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad006, blckT.EndBlockAttribute6);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad048, blckT.EndBlockAttribute48);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad062, blckT.EndBlockAttribute62);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad420, blckT.EndBlockAttribute420);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad370, blckT.EndBlockAttribute370);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923320162));
    }
}
