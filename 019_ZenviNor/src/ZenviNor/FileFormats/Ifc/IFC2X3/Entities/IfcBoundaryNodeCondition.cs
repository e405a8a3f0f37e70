using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcBoundaryNodeCondition
    ///
    /// 
    /// The IfcBoundaryNodeCondition is used to specify the stiffnesses of all the three positional and all three rotational degrees of freedom of a node in a structural model.
    /// The availability of rotational stiffnesses about the three axes should be consistent with the connection type of the node element (if applicable). 
    ///  A node element that is connected to curvilinear elements 4 (e.g. IfcBeamType =     BEAM, EDGEBEAM, JOIST, RAFTER, PURLIN) will always have rotational freedom about three axes, whereas node elements that are only connected to surface elements (IfcPlateType = PLATE_TYPES) or the planar bending degree of freedom only allows for a rotation about the axis normal to the plate surface. Hence in such a case the rotational stiffness about the out-of- plane axes should be omitted.
    /// The freedom of a node in three cartesian directions is by definition independent from the node element definitions. The omission of the property for linear stiffness in any of the directions indicates infinitive stiffness (total restraint). Omission of the linear stiffness property declares no specific statement about the available rotational stiffness of that node.
    /// 
    /// 
    /// 
    /// HISTORY New entity in IFC Release 2.0.
    /// 
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoundaryNodeCondition : IfcBoundaryCondition
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLinearStiffnessMeasure linearStiffnessX;

        // LinearStiffnessX
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLinearStiffnessMeasure LinearStiffnessX
        {
            get
            {
                return linearStiffnessX;
            }

            set
            {
                linearStiffnessX = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLinearStiffnessMeasure linearStiffnessY;

        // LinearStiffnessY
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLinearStiffnessMeasure LinearStiffnessY
        {
            get
            {
                return linearStiffnessY;
            }

            set
            {
                linearStiffnessY = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLinearStiffnessMeasure linearStiffnessZ;

        // LinearStiffnessZ
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLinearStiffnessMeasure LinearStiffnessZ
        {
            get
            {
                return linearStiffnessZ;
            }

            set
            {
                linearStiffnessZ = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRotationalStiffnessMeasure rotationalStiffnessX;

        // RotationalStiffnessX
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRotationalStiffnessMeasure RotationalStiffnessX
        {
            get
            {
                return rotationalStiffnessX;
            }

            set
            {
                rotationalStiffnessX = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRotationalStiffnessMeasure rotationalStiffnessY;

        // RotationalStiffnessY
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRotationalStiffnessMeasure RotationalStiffnessY
        {
            get
            {
                return rotationalStiffnessY;
            }

            set
            {
                rotationalStiffnessY = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRotationalStiffnessMeasure rotationalStiffnessZ;

        // RotationalStiffnessZ
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRotationalStiffnessMeasure RotationalStiffnessZ
        {
            get
            {
                return rotationalStiffnessZ;
            }

            set
            {
                rotationalStiffnessZ = value; }
        }
    }

}
