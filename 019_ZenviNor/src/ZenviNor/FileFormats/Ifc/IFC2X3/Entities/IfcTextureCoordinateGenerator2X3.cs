namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    /// <summary>
    /// A texture coordinate generator specifies a method in which to algorithmically generate texture coordinates, rather than returning an instance of the IfcTextureCoordinateList. The method of generation will be dependent upon the specified mode.
    /// 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTextureCoordinateGenerator2X3 : IfcTextureCoordinate2X3
    {
        private IfcLabel2X3 mode;
        private IfcCollection<IfcSimpleValue2X3> parameter;

        /// <summary>
        /// The algorithm which defines the method in which texture coordinates are to be generated. Example values could be CameraSpaceNormal or CameraSpacePosition.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcLabel2X3 Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                mode = value;
            }
        }

        /// <summary>
        /// List of parameters that are required to initialise a certain texture coordinate generation algorithm. 
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(IfcSimpleValue2X3))]
        public IfcCollection<IfcSimpleValue2X3> Parameter
        {
            get
            {
                return this.parameter;
            }

            set
            {
                parameter = value;
            }
        }
    }
}
