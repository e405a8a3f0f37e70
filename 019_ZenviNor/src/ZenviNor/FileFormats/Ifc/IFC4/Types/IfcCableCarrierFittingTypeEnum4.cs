/*
 * Cable carrier fitting kinds BEND 0 to TEE 3, then USERDEFINED 4 and NOTDEFINED 5; BEND is the
 * default value.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcCableCarrierFittingTypeEnum4
{
    BEND,
    CROSS,
    REDUCER,
    TEE,
    USERDEFINED,
    NOTDEFINED
}
