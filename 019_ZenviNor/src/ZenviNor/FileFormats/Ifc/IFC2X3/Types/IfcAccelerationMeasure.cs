namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    // Speed of a change of the velocity .

    // 157 StartE3-Types-xlzStarts/E3-types/IfcAccelerationMeasure.xmlz

    // 157 EndE3-Types-xlzStarts/E3-types/IfcAccelerationMeasure.xmlz
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAccelerationMeasure : IIfcType
    {
        /// <summary>
        /// Underlying value for the type.
        /// </summary>
        public double Value
        {
            get;
            set;
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
