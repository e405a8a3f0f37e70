using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDraughtingCalloutRelationship2X3 : IfcEntityBase {
        #region Private Fields
        private IfcLabel2X3 name; //:OPTIONAL IfcLabel
        private IfcText2X3 description; //:OPTIONAL IfcText
        private IfcDraughtingCallout2X3 relatingDraughtingCallout; //:IfcDraughtingCallout
        private IfcDraughtingCallout2X3 relatedDraughtingCallout; //:IfcDraughtingCallout        

#endregion

#region Public Properties
        [EntityAttribute]
        public IfcLabel2X3 Name {
            get { return name; } 
            set { name = value; }
        }

        [EntityAttribute]
        public IfcText2X3 Description {
            get { return description; } 
            set { description = value; }
        }

        [EntityAttribute]
        public IfcDraughtingCallout2X3 RelatingDraughtingCallout {
            get { return relatingDraughtingCallout; } 
            set { relatingDraughtingCallout = value; }
        }

        [EntityAttribute]
        public IfcDraughtingCallout2X3 RelatedDraughtingCallout {
            get { return relatedDraughtingCallout; } 
            set { relatedDraughtingCallout = value; }
        }

#endregion

#region Constructors
        public IfcDraughtingCalloutRelationship2X3() {}

        #endregion
    }
}
