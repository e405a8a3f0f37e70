using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcWaterProperties2X3 : IfcMaterialProperties2X3
    {
        #region Fields

        private bool fzlq;
        [EntityAttribute]
        public bool IsPotable { get => fzlq; set => fzlq = value; }

        private IfcIonConcentrationMeasure2X3 fzlr;
        [EntityAttribute]
        public IfcIonConcentrationMeasure2X3 Hardness { get => fzlr; set => fzlr = value; }

        private IfcIonConcentrationMeasure2X3 fzls;
        [EntityAttribute]
        public IfcIonConcentrationMeasure2X3 AlkalinityConcentration { get => fzls; set => fzls = value; }

        private IfcIonConcentrationMeasure2X3 fzlt;
        [EntityAttribute]
        public IfcIonConcentrationMeasure2X3 AcidityConcentration { get => fzlt; set => fzlt = value; }

        private IfcNormalisedRatioMeasure2X3 fzlu;
        [EntityAttribute]
        public IfcNormalisedRatioMeasure2X3 ImpuritiesContent { get => fzlu; set => fzlu = value; }

        private IfcPHMeasure2X3 fzlv;
        [EntityAttribute]
        public IfcPHMeasure2X3 PHLevel { get => fzlv; set => fzlv = value; }

        private IfcNormalisedRatioMeasure2X3 fzlw;
        [EntityAttribute]
        public IfcNormalisedRatioMeasure2X3 DissolvedSolidsContent { get => fzlw; set => fzlw = value; }

        #endregion
    }
}
