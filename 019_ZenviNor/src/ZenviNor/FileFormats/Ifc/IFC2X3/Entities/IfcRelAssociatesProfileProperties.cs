namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssociatesProfileProperties : IfcRelAssociates
        {
            /// <summary>
            /// Relating profile properties
            /// </summary>
            private IfcProfileProperties relatingProfileProperties;
            /// <summary>
            /// Position of the profile in local coordinate system where the center of the bounding box is placed in the origo and width and height directions are aligned with the x and y axes of the coordinate system
            /// </summary>
            private IfcShapeAspect profileSectionLocation;
            private IfcOrientationSelect profileOrientation;
            [zkb]
            public IfcProfileProperties RelatingProfileProperties
            {
                get
                {
                    return this.relatingProfileProperties;
                }
                set
                {
                    this.relatingProfileProperties = value;
                }
            }
            [zkb]
            public IfcShapeAspect ProfileSectionLocation
            {
                get
                {
                    return this.profileSectionLocation;
                }
                set
                {
                    this.profileSectionLocation = value;
                }
            }
            [zkb]
            public IfcOrientationSelect ProfileOrientation
            {
                get
                {
                    return this.profileOrientation;
                }
                set
                {
                    this.profileOrientation = value;
                }
            }
        }
}
