/*
 * Represents a VLO_VL object that has no properties of its own; its object type comes only from
 * the GetObjectType override.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// VLObject dxf entity object class
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadVloVlObject : CadBaseObject
    {

        [SpecialName]
        internal override AcDbObjectType GetObjectType() => AcDbObjectType.VLO_VL;

    }
}
