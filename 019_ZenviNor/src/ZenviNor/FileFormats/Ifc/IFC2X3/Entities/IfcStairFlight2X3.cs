using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStairFlight2X3 : IfcBuildingElement2X3
    {
        private long numberOfRiser;

        [EntityAttribute]
        public long NumberOfRiser
        { 
            get
            {
                return numberOfRiser;
            }
            
            set
            {
                numberOfRiser = value;
            }
        }

        private long numberOfTreads;

        [EntityAttribute]
        public long NumberOfTreads
        { 
            get
            {
                return numberOfTreads;
            }
            
            set
            {
                numberOfTreads = value;
            }
        }

        private IfcPositiveLengthMeasure2X3 riserHeight;

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 RiserHeight
        { 
            get
            {
                return riserHeight;
            }
            
            set
            {
                riserHeight = value;
            }
        }

        private IfcPositiveLengthMeasure2X3 treadLength;

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 TreadLength
        { 
            get
            {
                return treadLength;
            }
            
            set
            {
                treadLength = value;
            }
        }
    }
}
