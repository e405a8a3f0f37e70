namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOrientedEdge : IfcEdge
    {
        #region Fields
        private IfcEdge edgeElement;
        private bool orientation;
        #endregion

        #region Properties
        [StepField]
        public IfcEdge EdgeElement
        {
            get { return this.edgeElement;  }
            set { this.edgeElement = value;  }
        }

        [StepField]
        public bool Orientation
        {
            get { return this.orientation;  }
            set { this.orientation = value;  }
        }
        #endregion
    }
}
