namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The profile is defined as a composition (union) of other profiles.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCompositeProfileDef4X3 : IfcProfileDef4X3, IIfcEntityIndex, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<IfcProfileDef4X3> _Profiles;
        private Types.IfcLabel4X3 _Label;

        IfcCollection<IProfileDefinition> IIfcEntityIndex.GetProfiles() => Profiles.Select<IProfileDefinition>((IfcProfileDef4X3 profile) => profile);

        /// <summary>
        /// Set of profiles that defines the enclosed area.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProfileDef4X3))]
        public IfcCollection<IfcProfileDef4X3> Profiles { get { return this._Profiles; } set { this._Profiles = value; } }

        /// <summary>
        /// Label that has been assigned to that composite profile type.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Label { get { return this._Label; } set { this._Label = value; } }
    }
}
