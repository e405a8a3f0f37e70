namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: IfcRelConnectsPathElements provides a connection between two path-based elements, with priorities and a connection type given at each end.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelConnectsPathElements : IfcRelConnectsElements
        {
            /// <summary>
            /// Priorities of the relating element in the path connection.
            /// </summary>
            private IfcCollection<long> relatingPriorities;
            /// <summary>
            /// Priorities of the related element in the path connection.
            /// </summary>
            private IfcCollection<long> relatedPriorities;
            /// <summary>
            /// How the related element takes part in the connection.
            /// </summary>
            private IfcConnectionTypeEnum? relatedConnectionType;
            /// <summary>
            /// How the relating element takes part in the connection.
            /// </summary>
            private IfcConnectionTypeEnum? relatingConnectionType;
            [zkb]
            [yzj(fsyq = typeof(long))]
            public IfcCollection<long> RelatingPriorities
            {
                get
                {
                    return this.relatingPriorities;
                }
                set
                {
                    this.relatingPriorities = value;
                }
            }
            [zkb]
            [yzj(fsyq = typeof(long))]
            public IfcCollection<long> RelatedPriorities
            {
                get
                {
                    return this.relatedPriorities;
                }
                set
                {
                    this.relatedPriorities = value;
                }
            }
            [zkb]
            public IfcConnectionTypeEnum? RelatedConnectionType
            {
                get
                {
                    return this.relatedConnectionType;
                }
                set
                {
                    this.relatedConnectionType = value;
                }
            }
            /// <summary>
            /// How the relating element takes part in the connection.
            /// </summary>
            [zkb]
            public IfcConnectionTypeEnum? RelatingConnectionType
            {
                get
                {
                    return this.relatingConnectionType;
                }
                set
                {
                    this.relatingConnectionType = value;
                }
            }
        }
}
