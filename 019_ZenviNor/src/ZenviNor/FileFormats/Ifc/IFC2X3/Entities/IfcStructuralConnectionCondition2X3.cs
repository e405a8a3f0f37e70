namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// The IfcStructuralConnectionCondition is a named object which describes a specific set of actions, values, etc. applied to a structural connection. It is the object of the IfcRelAssignsToStructuralConnectionCondition relationship. This relationship allows the reuse of the same structural condition by many structural connections.
    /// </para>
    /// <para>
    /// <para>HISTORY: New entity in IFC2x Plus</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcStructuralConnectionCondition2X3 : IfcEntityBase
    {
        /// <summary>
        /// <para>
        /// User defined name for the condition.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        private IfcLabel2X3 name;
    }
}
