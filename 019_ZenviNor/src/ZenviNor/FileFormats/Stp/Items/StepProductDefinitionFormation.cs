namespace ZenviNor.FileFormats.Stp.Items
{
    using System.Collections.Generic;

    /// <summary>
    /// Product Definition Formation by ISO 10303-41
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class StepProductDefinitionFormation : StepRepresentationItem
    {
        #region Fields

        private StepProduct product;
        private string description;

        #endregion

        /// <summary>
        /// Constructor for STP Product Definition Formation
        /// </summary>
        /// <param name="name">Name identifier</param>
        /// <param name="desc">Description</param>
        /// <param name="prod">Answer product</param>
        public StepProductDefinitionFormation(string name, string desc, StepProduct prod) : base(name)
        {
            this.Product = prod;
            this.Description = desc;
        }

        #region Properties

        /// <summary>
        /// Answer product
        /// </summary>
        public StepProduct Product
        {
            get { return this.product; }
            set { this.product = value; }
        }

        /// <summary>
        /// Description for step item
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Type of the item to recognize one from other
        /// </summary>
        public override StepItemType ItemType => StepItemType.ProductDefinitionFormation;

        #endregion

        #region Methods

        /// <summary>
        /// Get all dependent items
        /// </summary>
        /// <returns>Returns enumeration of dependencies</returns>
        internal override IEnumerable<StepRepresentationItem> __need58220b5930ea62350a17a()
        {
            // Listing the product as a dependency lets the writer emit it before this formation
            // refers to it.
            yield return this.Product;
        }

        /// <summary>
        /// Get values of the item for writing
        /// </summary>
        /// <returns>Returns values of the item</returns>
        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            foreach (var structure in base.EnumerateNameValues(writer))
                yield return structure;

            // Values are written in the same order they are read: inherited name first, then
            // description, then the product reference.
            yield return new NameReference(this.Description);
            // The product must already be known to the writer; dependencies listed above let it be
            // written first.
            yield return writer.ResolveReference(this.Product);
        }
        #endregion

        #region Static score methods, used by reader or writer

        /// <summary>
        /// Reader of the STP Product Definition Formation implementation by ISO 10303-41
        /// </summary>
        /// <param name="resolver">Reference resolver</param>
        /// <param name="node">Entity values</param>
        internal static StepProductDefinitionFormation Read(StepReferenceResolver resolver, Node3 node)
        {
            // The parameterless constructor leaves every field unset; the fields are filled in
            // below, and the product only once the reference resolves.
            var data = new StepProductDefinitionFormation();
            // Exactly three values are expected: name, description and the product reference, in
            // that order.
            ValueReaderExtensions.RequireCount(node, 3);
            data.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
            data.Description = ValueReaderExtensions.ReadString(node.GetChildren()[1]);
            // The product may be defined later in the file, so it is assigned in a callback rather
            // than read directly; until then Product stays null.
            resolver.ResolveReference(node.GetChildren()[2], delegate (StepItemHolder item)
            {
                // The cast throws if the referenced record is not a product.
                data.Product = (StepProduct)item;
            });
            return data;
        }

        #endregion
    }
}
