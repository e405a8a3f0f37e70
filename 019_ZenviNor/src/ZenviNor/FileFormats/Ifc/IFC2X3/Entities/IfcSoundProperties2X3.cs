using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// ENTITY IfcSoundProperties
    ///   SUBTYPE OF (IfcPropertySetDefinition);
    ///      IsAttenuating      : IfcBoolean;
    ///      SoundScale         : IfcSoundScaleEnum;
    ///      SoundValues        : LIST [1:8] OF IfcSoundValue;
    ///END_ENTITY;
    /// 
    /// The IfcSoundProperties is a container for acoustical and sound level related property sets.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSoundProperties2X3 : IfcPropertySetDefinition2X3
    {
        private IfcBoolean2X3 isAttenuating;
        private Nullable<IfcSoundScaleEnum2X3> soundScale;
        private IfcCollection<IfcSoundValue2X3> soundValues;

        [EntityAttributeAttribute]
        public IfcBoolean2X3 IsAttenuating
        {
            get { return this.isAttenuating; }
            set { this.isAttenuating = value; }
        }
        
        [EntityAttributeAttribute]
        public Nullable<IfcSoundScaleEnum2X3> SoundScale
        {
            get { return this.soundScale; }
            set { this.soundScale = value; }
        }
        
        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(IfcSoundValue2X3))]
        public IfcCollection<IfcSoundValue2X3> SoundValues
        {
            get { return this.soundValues; }
            set { this.soundValues = value; }
        }

    }
}
