/// <summary>
/// Defines an entity with the CONTENTFORMAT object type. The constructor registers eleven attribute
/// codes on the instance through CadAttributeFactory and gives each the same default value.
/// Visitors reach this type through their VisitEntity112 overload.
/// </summary>
[LabelAttribute]
internal sealed class CadSymbolEntry : CadEntity8
    {
        public CadSymbolEntry()
        {
            this.SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.CONTENTFORMAT);
            // A single default object is created once and passed for every attribute, rather than
            // one per call.
            var defaultValue = string.Empty;
            // Each AddAttribute call attaches one code to this instance. The attribute set is
            // fixed at construction.
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad091, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad092, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad093, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad300, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad140, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad094, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad062, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad340, this, defaultValue);
            CadAttributeFactory.AddAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad144, this, defaultValue);
        }

        /// <summary>
        /// Double dispatch: the visitor receives this exact instance through VisitEntity112, so any
        /// visitor has to handle this type in that overload.
        /// </summary>
        internal override void AcceptPrimary(CadEntityVisitor visitor) => visitor.VisitEntity112(this);
    }
