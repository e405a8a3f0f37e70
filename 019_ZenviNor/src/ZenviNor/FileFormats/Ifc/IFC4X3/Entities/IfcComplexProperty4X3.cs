namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>A property that groups a set of other properties under a common usage name.</para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcComplexProperty4X3 : IfcProperty4X3
    {
        private Types.IfcIdentifier4X3 _UsageName;
        private IfcCollection<IfcProperty4X3> _HasProperties;

        /// <summary>
        /// The UsageName represents the type of use of the complex property.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 UsageName { get { return this._UsageName; } set { this._UsageName = value; } }

        /// <summary>
        /// The IfcProperty instances of this complex property.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProperty4X3))]
        public IfcCollection<IfcProperty4X3> HasProperties { get { return this._HasProperties; } set { this._HasProperties = value; } }
    }
}
