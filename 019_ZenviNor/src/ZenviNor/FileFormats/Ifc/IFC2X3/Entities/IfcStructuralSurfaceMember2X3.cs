using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // ReSharper disable once CheckNamespace
    using System.Linq;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Text.RegularExpressions;
    using FileFormats.Ifc.IFC2X3.Types;


    /// <summary>
    /// Structural surface members describe surface objects with a constant thickness.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStructuralSurfaceMember2X3 : IfcStructuralMember2X3

    {
        private IfcStructuralSurfaceTypeEnum2X3? predefinedType; // IfcStructuralSurfaceTypeEnum
        private IfcPositiveLengthMeasure2X3 thickness; // IfcPositiveLengthMeasure OPTIONAL

        /// <summary>
        /// Type definition from which this structural surface member has been instantiated.
        /// </summary>
        [EntityAttribute]
        public IfcStructuralSurfaceTypeEnum2X3? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }

        /// <summary>
        /// The thickness of the surface member.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 Thickness
        {
            get { return this.thickness; }
            set { this.thickness = value; }
        }
    }
} // namespace
