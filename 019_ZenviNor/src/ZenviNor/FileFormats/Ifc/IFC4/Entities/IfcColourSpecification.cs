namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// The generalisation of colour specifications from various schemes.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcColourSpecification : IfcPresentationItem
    {
        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _name;

        /// <summary>
        /// An optional label for a colour specification.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }
    }
}
