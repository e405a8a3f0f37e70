using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// ENTITY IfcSoundValue
    ///   SUBTYPE OF (IfcPropertySetDefinition);
    ///      SoundLevelTimeSeries : OPTIONAL IfcTimeSeries;
    ///      Frequency            : OPTIONAL IfcFrequencyMeasure;
    ///      SoundLevelSingleValue: OPTIONAL IfcDerivedMeasureValue;
    ///END_ENTITY;
    /// 
    /// The IfcSoundValue is a container entity to embed a sound level value of the types
    /// <ul>
    ///      <li>time sequence of measures (IfcTimeSeries), </li>
    ///      <li>optionally, together with a frequency, or</li>
    ///      <li>a single sound level value (IfcDerivedMeasureValue).</li></ul>
    /// The specific sound property of the sound value is provided by the IfcSoundProperties. 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSoundValue2X3 : IfcPropertySetDefinition2X3
    {
        private IfcTimeSeries2X3 soundLevelTimeSeries;
        private IfcFrequencyMeasure2X3 frequency;
        private IfcDerivedMeasureValue2X3 soundLevelSingleValue;

        [EntityAttributeAttribute]
        public IfcTimeSeries2X3 SoundLevelTimeSeries
        {
            get { return this.soundLevelTimeSeries; }
            set { this.soundLevelTimeSeries = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcFrequencyMeasure2X3 Frequency
        {
            get { return this.frequency; }
            set { this.frequency = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcDerivedMeasureValue2X3 SoundLevelSingleValue
        {
            get { return this.soundLevelSingleValue; }
            set { this.soundLevelSingleValue = value; }
        }
    }
}
