using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// TYPE description: The absorbed dose is the mean energy absorbed by matter of unit mass
    /// </summary>
    /// <seealso cref="IIfcType">
    /// Type interface
    /// </seealso>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public  class IfcAbsorbedDoseMeasure2X3 : IIfcType
    {
        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        public double Value { get; set; }
    } //IfcAbsorbedDoseMeasure
}
