using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities

    /// <summary>
    /// <para>Specialization of IfcPort for distribution.</para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDistributionPort2X3 : IfcPort2X3
    {
        #region Constructors

        #endregion

        #region Attributes

        private IfcFlowDirectionEnum2X3? flowDirection;
        
        /// <summary>
        /// <para>Direction of the flow that can be accepted on the port.</para>
        /// </summary>
        [EntityAttribute]
        public IfcFlowDirectionEnum2X3? FlowDirection { get { return this.flowDirection; } set { this.flowDirection = value; } }

        #endregion

        #region Methods

        #endregion

        #region Inverse Attributes

        #endregion
    }
    #endregion
}
