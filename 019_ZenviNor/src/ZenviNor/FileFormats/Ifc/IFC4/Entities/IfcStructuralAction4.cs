namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>Structural action is the overall term used for the description of structural actions or loads acting on a structure.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcStructuralAction4 : IfcStructuralActivity4
    {
        private IfcBoolean4 m_destabilizingLoad;
        
        [EntityAttribute]
        public IfcBoolean4 DestabilizingLoad
        {
            get
            {
                return this.m_destabilizingLoad;
            }
            set
            {
                this.m_destabilizingLoad = value;
            }
        }
    }
}
