/// <summary>
/// Wraps a CAD block for writing as a BLOCK object, passing the block's name entity and the BLOCK
/// type to the base handler. Asking whether extra data exists also writes the block's name as a
/// string field. The other override clears the name of every xdata entry on the block's name
/// entity.
/// </summary>
internal class BlockDefinitionObject : EntityHandlerBase
    {
        private readonly ZenviNor.FileFormats.Cad.CadObjects.CadBlockNameEntity blockName;
        private readonly ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity block;

        public BlockDefinitionObject(
            BitWriter5 settings,
            ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity block,
            DimensionData container) : base(settings, block.CadBlockNameEntity, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.BLOCK, container)
        {
            this.block = block;
        }

        // Methods
        public ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity GetBlockEntity()
        {
            return this.block;
        }

        protected override bool HasExtraData()
        {
            // The write happens inside the query, so each call to HasExtraData writes the name
            // again before returning true.
            this.WriteString(this.block.Name);
            return true;
        }

        public override void WriteString(string value)
        {
            base.WriteStringField(value);
        }

        public override void __n50a15a5892e24166dec6cd72(HandleBase2 data)
        {
            // Xdatas->Name must be null
            if (this.block.CadBlockNameEntity.XdataContainer != null && this.block.CadBlockNameEntity.XdataContainer.Xdatas.Count > 0)
            {
                foreach (var xdata in this.block.CadBlockNameEntity.XdataContainer.Xdatas)
                    xdata.Name = null;
            }
        }
    }
