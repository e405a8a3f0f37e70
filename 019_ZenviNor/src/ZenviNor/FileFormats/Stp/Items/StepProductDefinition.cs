using System.Collections.Generic;


namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Product definition
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class StepProductDefinition : StepRepresentationItem
    {
        /// <summary>
        /// product definition, id and description
        /// </summary>
        /// <param name="name"></param>
        /// <param name="desc"></param>
        /// <param name="formation"></param>
        public StepProductDefinition(string name, string desc, StepProductDefinitionFormation formation)
            : base(name)
        {
            // The description and formation are stored as given. A null formation is accepted and
            // is passed on to GetRepresentationItems and the writer.
            this.Description = desc;
            this.ProductDefinitionFormation = formation;
        }

        /// <summary>
        /// Gets step item type.
        /// </summary>
        public override StepItemType ItemType
        {
            get { return StepItemType.ProductDefinition; }
        }

        StepProductDefinitionFormation formation;
        /// <summary>
        /// An applicable activity that is defining a product definition.
        /// </summary>
        public StepProductDefinitionFormation ProductDefinitionFormation { get { return formation; } set { formation = value; } }

        /// <summary>
        /// A context that defines that use of this product definition.
        /// A number of engineering disciplines use different techniques
        /// to represent the whole or part of the form of a
        /// product. For example, the architectural community
        /// may have a three-dimensional representation of
        /// a building, as well as two-dimensional representations
        /// for each floor. The terminology employed to
        /// describe the chosen approach is a product definition
        /// context. One such product is defined for each
        /// perspective being captured.
        /// </summary>
        public StepRepresentationItem DefinitionContext
        {
            get { return null; }
        }

        string description;
        /// <summary>
        /// Product definition description
        /// </summary>
        public string Description { get { return description; } set { description = value; } }

        internal override IEnumerable<StepRepresentationItem> GetRepresentationItems()
        {
            // The formation is the only item referenced, and it is yielded even when it is null.
            yield return ProductDefinitionFormation;
        }

        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter stepWriter)
        {
            // The base values come first, so the name leads the record. The order of yields is the
            // field order of the written record, and ParseRecord reads fields back by the same
            // positions.
            foreach (var r in base.EnumerateNameValues(stepWriter))
                yield return r;
            // The description is written as the second field. Its text passes through unchanged.
            yield return new NameReference(Description); // description
            yield return stepWriter.ResolveReference(ProductDefinitionFormation);
            // The empty sequence fills the fourth field, so a written record has exactly four
            // values, the count ParseRecord requires.
            yield return new ItemSequence();
        }

        internal static StepProductDefinition ParseRecord(StepReferenceResolver br, Node3 context)
        {
            StepProductDefinition pd = new StepProductDefinition();
            // Records without exactly four fields are rejected before any child is indexed, which
            // keeps indexes 0 to 2 in range.
            ValueReaderExtensions.RequireCount(context, 4);
            // Fields are positional: 0 is the name and 1 is the description, matching the order
            // EnumerateNameValues writes.
            pd.Name = ValueReaderExtensions.ReadString(context.GetChildren()[0]); // name
            pd.Description = ValueReaderExtensions.ReadString(context.GetChildren()[1]); // description
            br.ResolveReference(context.GetChildren()[2], i =>
            {
            });

            return pd;
        }
    }
}
