namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcVolumetricFlowRateMeasure4 : IIfcType
    {
        private double value;

        public double Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }
    }
}
