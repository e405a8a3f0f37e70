/*
 * Audio-visual appliance kinds numbered 0 to 12 in listed order, AMPLIFIER at 0 through TUNER at
 * 10, then USERDEFINED 11 and NOTDEFINED 12.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcAudioVisualApplianceTypeEnum4
{
    AMPLIFIER,
    CAMERA,
    DISPLAY,
    MICROPHONE,
    PLAYER,
    PROJECTOR,
    RECEIVER,
    SPEAKER,
    SWITCHER,
    TELEPHONE,
    TUNER,
    USERDEFINED,
    NOTDEFINED
}
