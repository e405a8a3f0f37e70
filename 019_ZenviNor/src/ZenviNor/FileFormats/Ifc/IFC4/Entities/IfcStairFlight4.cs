namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>A stair flight is a straight or spiral run of steps between landings.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStairFlight4 : IfcBuildingElement4
    {
        private IfcInteger4 m_numberOfRise;
        
        private IfcInteger4 m_numberOfTreads;
        
        private IfcPositiveLengthMeasure4 m_riserHeight;
        
        private IfcPositiveLengthMeasure4 m_treadLength;
        
        private System.Nullable<IfcStairFlightTypeEnum4> m_preDefinedType;
        
        [EntityAttribute]
        public IfcInteger4 NumberOfRisers
        {
            get
            {
                return this.m_numberOfRise;
            }
            set
            {
                this.m_numberOfRise = value;
            }
        }
        
        [EntityAttribute]
        public IfcInteger4 NumberOfTreads
        {
            get
            {
                return this.m_numberOfTreads;
            }
            set
            {
                this.m_numberOfTreads = value;
            }
        }
        
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 RiserHeight
        {
            get
            {
                return this.m_riserHeight;
            }
            set
            {
                this.m_riserHeight = value;
            }
        }
        
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 TreadLength
        {
            get
            {
                return this.m_treadLength;
            }
            set
            {
                this.m_treadLength = value;
            }
        }
        
        [EntityAttribute]
        public System.Nullable<IfcStairFlightTypeEnum4> PredefinedType
        {
            get
            {
                return this.m_preDefinedType;
            }
            set
            {
                this.m_preDefinedType = value;
            }
        }
    }
}
