[LabelAttribute]
internal sealed partial class CadEntityStore
    {
        /// <summary>
        /// Holds the last 2D point taken from an 010/020 pair. AssignEntities replaces this object
        /// with a new one; it never edits it in place.
        /// </summary>
        private CadPoint2D vertexPair;
        /// <summary>
        /// Holds the last 3D point taken from an 011/021/031 run. Like the pair, it is swapped for
        /// a new object rather than edited.
        /// </summary>
        private CadPoint vertexTriple;

        /// <summary>
        /// Each property gets its attribute code and a default up front, so every getter returns an
        /// object even if AssignEntities never matches that code.
        /// </summary>
        public CadEntityStore()
        {
            this.lineEntities = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad092);
            this.arcEntities = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad002);
            this.textEntities = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad071);
            this.pointEntities = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad093);
            this.hatchEntities = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
            this.circleEntities = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad003);
            this.vertexPair = new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020);
            this.vertexTriple = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031);
        }

        public CadInt32EntityProperty GetLineEntities() => this.lineEntities;
        public void SetLineEntities(CadInt32EntityProperty value) => this.lineEntities = value;
        public CadStringEntry GetArcEntities() => this.arcEntities;
        public void SetArcEntities(CadStringEntry value) => this.arcEntities = value;
        public CadShortEntry GetTextEntities() => this.textEntities;
        public void SetTextEntities(CadShortEntry value) => this.textEntities = value;
        public CadInt32EntityProperty GetPointEntities() => this.pointEntities;
        public void SetPointEntities(CadInt32EntityProperty value) => this.pointEntities = value;
        public CadDoubleProperty GetHatchEntities() => this.hatchEntities;
        public void SetHatchEntities(CadDoubleProperty value) => this.hatchEntities = value;
        public CadStringEntry GetCircleEntities() => this.circleEntities;
        public void SetCircleEntities(CadStringEntry value) => this.circleEntities = value;
        public CadPoint2D GetVertexPair() => this.vertexPair;
        public void SetVertexPair(CadPoint2D value) => this.vertexPair = value;
        public CadPoint GetVertexTriple() => this.vertexTriple;
        public void SetVertexTriple(CadPoint value) => this.vertexTriple = value;

        /// <summary>
        /// Consumes a run of entities in one fixed order: 092, 002, 071, 093, 040, 003, then an 010
        /// pair and an 011 triple. Each check looks at the current entity; on a match it parses it
        /// and pulls the next header from source. The checks are sequential ifs, not a loop, so a
        /// code only gets picked up if it comes after the ones already passed. For example, 071,
        /// 040, 999 fills the text and hatch properties and returns 999. A 092 that arrives after a
        /// 040 is not consumed and is returned.
        /// </summary>
        internal CadEntityValue AssignEntities(CadEntityValue entity, IPageContainer source)
        {
            if (entity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad092)
            {
                this.lineEntities.ParseDataValue(entity);
                entity = source.GetHeader();
            }
            if (entity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad002)
            {
                this.arcEntities.ParseDataValue(entity);
                entity = source.GetHeader();
            }
            if (entity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad071)
            {
                this.textEntities.ParseDataValue(entity);
                entity = source.GetHeader();
            }
            if (entity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad093)
            {
                this.pointEntities.ParseDataValue(entity);
                entity = source.GetHeader();
            }
            if (entity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040)
            {
                this.hatchEntities.ParseDataValue(entity);
                entity = source.GetHeader();
            }
            if (entity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad003)
            {
                this.circleEntities.ParseDataValue(entity);
                entity = source.GetHeader();
            }
            // Only the 010 code is checked here. The entity right after it is parsed as Y without
            // a check, so the layout must put the Y value immediately after the X value.
            if (entity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010)
            {
                var pair = new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020);
                pair.GetXSource().ParseDataValue(entity);
                entity = source.GetHeader();
                pair.GetYSource().ParseDataValue(entity);
                entity = source.GetHeader();
                // The stored pair is replaced only after both values have parsed. When no 010
                // appears, the earlier pair stays.
                this.vertexPair = pair;
            }
            if (entity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011)
            {
                var triple = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031);
                triple.GetXSource().ParseDataValue(entity);
                entity = source.GetHeader();
                triple.GetYSource().ParseDataValue(entity);
                entity = source.GetHeader();
                // The Z value is taken from the third entity in a row, again without a code check,
                // so a triple always uses exactly three entities.
                triple.GetZAttribute().ParseDataValue(entity);
                entity = source.GetHeader();
                this.vertexTriple = triple;
            }

            // Returns the first entity this method did not consume, so the caller can carry on
            // parsing from there.
            return entity;
        }
    }
