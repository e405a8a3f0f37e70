/*
 * Reads a block reference entity. HasExtendedData writes the insertion point into the entity.
 * After the base pass over extra data, each referenced handle is looked up in the entity
 * collection to fill the block header and viewport handle strings.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class BlockReferenceHandler : CadEntityHandler2
{
    private CadAcidBlockReferenceEntity entity;

    public BlockReferenceHandler(CadAcidBlockReferenceEntity entity, AcDbObjectType objectType, DimensionData document)
        : base(entity, objectType, document)
    {
        this.entity = entity;
    }

    public override bool HasExtendedData()
    {
        // Fills the entity's InsertionPoint object in place and then reports true unconditionally.
        Read3DPointInto(entity.InsertionPoint);
        return true;
    }

    public override void ReadExtraData(EntityCollection nodes)
    {
        base.ReadExtraData(nodes);

        foreach (HandleEntry node in GetReferences())
        {
            var ownerCadObject = nodes.FindByHandle(node.GetHandle());

            // A handle that resolves to neither type is skipped; if several resolve to the same
            // type, the last one wins.
            if (ownerCadObject is BlockRecord3)
                entity.BlockHeaderHandle = ownerCadObject.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            if (ownerCadObject is ViewportReader)
                entity.ViewPortHandle = ownerCadObject.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        }
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }
}
