namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTextureVertex2X3 : IfcEntityBase
    {
        private IfcCollection<IfcParameterValue2X3> coordinates;

        /// <summary>
        /// Parameters given in the order U,V (and W if a three dimensional texture).
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(IfcParameterValue2X3))]
        public IfcCollection<IfcParameterValue2X3> Coordinates
        {
            get
            {
                return this.coordinates;
            }

            set
            {
                coordinates = value;
            }
        }
    }
}
