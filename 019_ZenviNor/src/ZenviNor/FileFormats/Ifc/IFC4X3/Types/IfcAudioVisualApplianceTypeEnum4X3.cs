namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcAudioVisualApplianceTypeEnum4X3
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
    NOTDEFINED
}
