using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: Type of void geometry that is introduced by this feature, typically used to indicate the exact type of
    /// a void. It may also be used for the mating type for shape embedment.
    /// </summary>
    /// <remarks>
    /// NOTE: Note: Element openings (as void features) can typically declared through the
    /// IfcRelVoidsElement relationship (e.g. for cutting windows) but also for the placement of
    /// embedded products to the host elements (e.g. for placing a socket outlet into a wall). Through
    /// the IfcRelVoidsElement 0..1 relationship there is not capability for declaring secondary
    /// openings (e.g. hosted by an element opening) as required for electrical components.
    /// </remarks>
    /// <remarks>
    /// Since the introduction of the more generic relationship IfcRelProjectsElement (objectified as
    /// IfcProjection HvacDampers sits in a rectangular cut out made in a wall at IfcRelProjectsElement) the relationship
    /// IfcRelVoidsElement becomes obsolete. It is therefore recommended to use
    /// IfcRelProjectsElement also for the Voiding feature.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcVoidingFeatureTypeEnum4
    {
        CUTOUT,
        NOTCH,
        HOLE,
        MITER,
        CHAMFER,
        EDGE,
        USERDEFINED,
        NOTDEFINED

    }
}
