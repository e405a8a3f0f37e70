/*
 * Handles a block name entity together with a CadBlockEntity that the constructor creates and
 * links back to it. HasExtendedData fills the block's name through ReadText, which here reads a
 * label, and copies the name entity's handle; HasExtraData writes the name back as a label.
 * ReadCommonData then files the block in the document's block dictionary under its name, and
 * ReadExtraData copies the entity's layer name after the base read.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadBlockNameHandler : CadEntityHandler2
{
    private readonly CadBlockNameEntity blockNameEntity;
    private readonly CadBlockEntity blockEntity;

    public CadBlockNameHandler(CadBlockNameEntity nameEntity, AcDbObjectType objectType, DimensionData documentData) : base(nameEntity, objectType, documentData)
    {
        blockNameEntity = nameEntity;
        blockEntity = new CadBlockEntity();
        blockEntity.CadBlockNameEntity = blockNameEntity;
    }

    public CadBlockEntity GetBlockEntity()
    {
        return blockEntity;
    }

    public override bool HasExtendedData()
    {
        blockEntity.Name = ReadText();
        blockEntity.BlockHandle = blockNameEntity.ObjectHandle;
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        WriteText(blockEntity.Name);
        return true;
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        string name = GetBlockEntity().Name;
        // Unnamed blocks are never registered. A name already present keeps its block unless that
        // block lacks a soft owner and this one has one, in which case this block replaces it.
        if (!string.IsNullOrEmpty(name))
        {
            CadBlockEntity existing;
            if (document.GetBlocks().TryGetValue(name, out existing))
            {
                if (string.IsNullOrEmpty(existing.SoftOwner) && !string.IsNullOrEmpty(GetBlockEntity().SoftOwner))
                {
                    document.GetBlocks()[name] = GetBlockEntity();
                }
            }
            else
            {
                document.GetBlocks().Add(name, GetBlockEntity());
            }
        }
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string text)
    {
        WriteLabel(text);
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        blockEntity.LayerName = GetEntity().LayerName;
    }
}
