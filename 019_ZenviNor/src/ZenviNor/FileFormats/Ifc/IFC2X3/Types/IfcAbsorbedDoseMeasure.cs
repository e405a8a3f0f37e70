namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    // Value of an absorption of ionizing radiation related to a received quantity (a mass or a unit area) .

    // 156 StartE3-Types-xlzStarts/E3-types/IfcAbsorbedDoseMeasure.xmlz

    // 156 EndE3-Types-xlzStarts/E3-types/IfcAbsorbedDoseMeasure.xmlz
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAbsorbedDoseMeasure : IIfcType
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
