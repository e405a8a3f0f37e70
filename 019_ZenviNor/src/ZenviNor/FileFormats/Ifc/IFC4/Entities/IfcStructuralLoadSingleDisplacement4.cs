/*
 * Holds a single displacement load as six independent components on top of
 * IfcStructuralLoadStatic4: translations along X, Y and Z typed as IfcLengthMeasure4, and
 * rotations about the same axes typed as IfcPlaneAngleMeasure4. Every property is a plain
 * pass-through to its own backing field, with no checks, conversion or link between components. A
 * caller can therefore fill any subset and leave the rest at their field defaults.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// <para>IfcStructuralLoadSingleDisplacement defines the set of translational, and/or rotational displacements, specified as Single Force quantities acting on a position of a structural model.</para>
    /// <para>See: <a href="http://standards.buildingsmart.org/IFC/DEV/IFC4_2/FINAL/HTML/link/ifcstructuralloadsingledisplacement.htm">IfcStructuralLoadSingleDisplacement</a></para>
    /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLoadSingleDisplacement4 : IfcStructuralLoadStatic4
    {
                /// <summary>
                /// The three translation fields share one type, so mixing up X, Y and Z compiles
                /// silently; which field a value lands in is decided only by which property is
                /// assigned.
                /// </summary>
                private IfcLengthMeasure4 _displacementX;
        [EntityAttribute]
        public IfcLengthMeasure4 DisplacementX
        {
            get
            {
                return _displacementX;
            }
            set
            {
                _displacementX = value;
            }
        }

                private IfcLengthMeasure4 _displacementY;
        [EntityAttribute]
        public IfcLengthMeasure4 DisplacementY
        {
            get
            {
                return _displacementY;
            }
            set
            {
                _displacementY = value;
            }
        }

                private IfcLengthMeasure4 _displacementZ;
        [EntityAttribute]
        public IfcLengthMeasure4 DisplacementZ
        {
            get
            {
                return _displacementZ;
            }
            set
            {
                _displacementZ = value;
            }
        }

                /// <summary>
                /// The rotations about X, Y and Z start here and are stored apart from the
                /// translations above, so setting one never changes the other two rotations or any
                /// translation.
                /// </summary>
                private IfcPlaneAngleMeasure4 _rotationalDisplacementRX;
        [EntityAttribute]
        public IfcPlaneAngleMeasure4 RotationalDisplacementRX
        {
            get
            {
                return _rotationalDisplacementRX;
            }
            set
            {
                _rotationalDisplacementRX = value;
            }
        }

                private IfcPlaneAngleMeasure4 _rotationalDisplacementRY;
        [EntityAttribute]
        public IfcPlaneAngleMeasure4 RotationalDisplacementRY
        {
            get
            {
                return _rotationalDisplacementRY;
            }
            set
            {
                _rotationalDisplacementRY = value;
            }
        }

                private IfcPlaneAngleMeasure4 _rotationalDisplacementRZ;
        [EntityAttribute]
        public IfcPlaneAngleMeasure4 RotationalDisplacementRZ
        {
            get
            {
                return _rotationalDisplacementRZ;
            }
            set
            {
                _rotationalDisplacementRZ = value;
            }
        }

    }
}
