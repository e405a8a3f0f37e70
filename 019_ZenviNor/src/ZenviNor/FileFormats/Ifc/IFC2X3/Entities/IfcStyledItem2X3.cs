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
    /// Enables the assignment of one or more styles to an item. It is used to associate style information with any geometric representation of any entity. In case of shape representation, it could for instance bind style information to items, such as individual triangles of a tessellated item (IfcTriangulatedFacetSet).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStyledItem2X3 : IfcRepresentationItem2X3, IIfcCollectionHolder4, IIfcCollectionOwner, IIfcEntity, IDrawingEntity 
    {
        IfcCollection<ISelectionSet> IIfcCollectionHolder4.__nc72c5bbab30dc79ccf8a56bc()
        {
            return Styles.Select<ISelectionSet>(a => a);
        }
        private IfcRepresentationItem2X3 item; // OPTIONAL
        private IfcCollection<IfcPresentationStyleAssignment2X3> styles; // SET[1:?] OF
        private IfcLabel2X3 name; // OPTIONAL

        /// <summary>
        /// The result of any operation that can be represented in a geometric representation context which is associated with the styles. Note that if Item is not given the styles are expected to be used as the occurrence style for items within a geometric representation item, which is used as mapping target of an IfcMappedItem.
        /// </summary>
        [EntityAttribute]
        public IfcRepresentationItem2X3 Item
        {
            get { return this.item; }
            set { this.item = value; }
        }

        /// <summary>
        /// List of styles to be applied to the item.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPresentationStyleAssignment2X3))]
        public IfcCollection<IfcPresentationStyleAssignment2X3> Styles
        {
            get { return this.styles; }
            set { this.styles = value; }
        }

        /// <summary>
        /// The Name attribute if given is expected to be used to distinguish between alternative styles for the same item within a mapped geometric representation item.
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
    }
} // namespace
