namespace ZenviNor.FileFormats.Stp.Items
{
    using System.Collections.Generic;

    /// <summary>
    /// Product Definition Shape by ISO 10303-41
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class StepProductDefinitionShape : StepRepresentationItem
    {
        #region Fields

        private StepProductDefinition definition;
        private string description;

        #endregion

        /// <summary>
        /// Constructor for STP Product Definition Shape
        /// </summary>
        /// <param name="name">Name identifier</param>
        /// <param name="description">Description</param>
        /// <param name="definition">Answer product definition</param>
        public StepProductDefinitionShape(string name, string description, StepProductDefinition definition) : base(name)
        {
            this.Description = description;
            this.Definition = definition;
        }

        #region Properties

        /// <summary>
        /// Answer product definition
        /// </summary>
        public StepProductDefinition Definition
        {
            get { return this.definition; }
            set { this.definition = value; }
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
        public override StepItemType ItemType => StepItemType.ProductDefinitionShape;

        #endregion

        #region Methods

        /// <summary>
        /// Get all dependent items
        /// </summary>
        /// <returns>Returns enumeration of dependencies</returns>
        internal override IEnumerable<StepRepresentationItem> __need58220b5930ea62350a17a()
        {
            // Yielding the definition lets the writer output it before this shape refers to it.
            yield return this.Definition;
        }

        /// <summary>
        /// Get values of the item for writing
        /// </summary>
        /// <returns>Returns values of the item</returns>
        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            foreach (var structure in base.EnumerateNameValues(writer))
                yield return structure;

            // Order must match the reader: inherited name values, then description, then the
            // definition reference.
            yield return new NameReference(this.Description);
            yield return writer.ResolveReference(this.Definition);
        }
        #endregion

        #region Static score methods, used by reader or writer

        /// <summary>
        /// Reader of the STP Product Definition Shapes implementation by ISO 10303-41
        /// </summary>
        /// <param name="resolver">Reference resolver</param>
        /// <param name="node">Entity values</param>
        internal static StepProductDefinitionShape Read(StepReferenceResolver resolver, Node3 node)
        {
            // Fields stay unset here; the definition is filled in only once its reference
            // resolves.
            var data = new StepProductDefinitionShape();
            // Exactly three values are expected: name, description and the product definition
            // reference.
            ValueReaderExtensions.RequireCount(node, 3);
            data.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
            data.Description = ValueReaderExtensions.ReadString(node.GetChildren()[1]);
            // The referenced definition may appear later in the file, so it is set through a
            // callback; Definition is null until that runs.
            resolver.ResolveReference(node.GetChildren()[2], delegate (StepItemHolder item)
            {
                // The cast throws if the referenced record is not a product definition.
                data.Definition = (StepProductDefinition)item;
            });
            return data;
        }

        #endregion
    }
}
