/*
 * Holds a single force load on top of IfcStructuralLoadStatic4 as six separate components: forces
 * along X, Y and Z as IfcForceMeasure4, and moments about the same axes as IfcTorqueMeasure4. Each
 * property just reads or writes its own private field. No component is validated, derived from
 * another or reset when another changes.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// <para>IfcStructuralLoadSingleForce defines the set of force-, and/or moment components, specified as Single Force quantities acting on a position of a structural model.</para>
    /// <para>See: <a href="http://standards.buildingsmart.org/IFC/DEV/IFC4_2/FINAL/HTML/link/ifcstructuralloadsingleforce.htm">IfcStructuralLoadSingleForce</a></para>
    /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLoadSingleForce4 : IfcStructuralLoadStatic4
    {
                /// <summary>
                /// The three force components share IfcForceMeasure4, so the axis a value belongs
                /// to is fixed only by the property used to set it.
                /// </summary>
                private IfcForceMeasure4 _forceX;
        [EntityAttribute]
        public IfcForceMeasure4 ForceX
        {
            get
            {
                return _forceX;
            }
            set
            {
                _forceX = value;
            }
        }

                private IfcForceMeasure4 _forceY;
        [EntityAttribute]
        public IfcForceMeasure4 ForceY
        {
            get
            {
                return _forceY;
            }
            set
            {
                _forceY = value;
            }
        }

                private IfcForceMeasure4 _forceZ;
        [EntityAttribute]
        public IfcForceMeasure4 ForceZ
        {
            get
            {
                return _forceZ;
            }
            set
            {
                _forceZ = value;
            }
        }

                /// <summary>
                /// The moment components about X, Y and Z follow and are kept apart from the
                /// forces; the warping subclass adds a seventh value without touching these.
                /// </summary>
                private IfcTorqueMeasure4 _momentX;
        [EntityAttribute]
        public IfcTorqueMeasure4 MomentX
        {
            get
            {
                return _momentX;
            }
            set
            {
                _momentX = value;
            }
        }

                private IfcTorqueMeasure4 _momentY;
        [EntityAttribute]
        public IfcTorqueMeasure4 MomentY
        {
            get
            {
                return _momentY;
            }
            set
            {
                _momentY = value;
            }
        }

                private IfcTorqueMeasure4 _momentZ;
        [EntityAttribute]
        public IfcTorqueMeasure4 MomentZ
        {
            get
            {
                return _momentZ;
            }
            set
            {
                _momentZ = value;
            }
        }

    }
}
