namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcAudioVisualApplianceTypeEnum
    {
        AMPLIFIER,
        CAMERA,
        COMMUNICATIONTERMINAL,
        DISPLAY,
        MICROPHONE,
        PLAYER,
        PROJECTOR,
        RECEIVER,
        RECORDINGEQUIPMENT,
        SPEAKER,
        SWITCHER,
        TELEPHONE,
        TUNER,
        USERDEFINED,
        NOTDEFINED,
    }
}
