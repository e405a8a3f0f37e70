/*
 * Models a STEP relationship between two representation items, carrying a name, a description and
 * two item references. Read builds it from a parsed node and fills the references through resolver
 * callbacks. EnumerateNameValues emits the two references for StepWriter after the base class's
 * values.
 */
namespace ZenviNor.FileFormats.Stp.Items
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class StepRepresentationRelationship : StepRepresentationItem
    {
        private string description;
        private StepRepresentationItem rep1;
        private StepRepresentationItem rep2;

        public override StepItemType ItemType => StepItemType.RepresentationRelationship;

        public string Description { get => description; set => description = value; }

        public StepRepresentationItem Rep1 { get => rep1; set => rep1 = value; }

        public StepRepresentationItem Rep2 { get => rep2; set => rep2 = value; }

        /// <summary>
        /// Yields both referenced items, Rep1 before Rep2; either may be null if it was never set
        /// or not yet resolved.
        /// </summary>
        internal override IEnumerable<StepRepresentationItem> __need58220b5930ea62350a17a()
        {
            yield return Rep1;
            yield return Rep2;
        }

        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            // Base values come first, so the inherited fields lead the written parameter list,
            // followed by Rep1 and then Rep2 as references.
            foreach (var c in base.EnumerateNameValues(writer))
                yield return c;
            yield return writer.ResolveReference(Rep1);
            yield return writer.ResolveReference(Rep2);
        }

        internal static StepRepresentationRelationship Read(StepReferenceResolver resolver, Node3 node)
        {
            var relationship = new StepRepresentationRelationship();
            // Children are positional: 0 is the name, 1 the description, and 2 and 3 the two
            // representation references.
            ValueReaderExtensions.RequireCount(node, 4);
            relationship.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
            relationship.Description = ValueReaderExtensions.ReadString(node.GetChildren()[1]);
            // References are assigned through a callback, so Rep1 and Rep2 stay null until the
            // resolver invokes it; a resolved item that is not a StepRepresentationItem makes the
            // cast throw.
            resolver.ResolveReference(node.GetChildren()[2], c => relationship.Rep1 = (StepRepresentationItem)c);
            resolver.ResolveReference(node.GetChildren()[3], c => relationship.Rep2 = (StepRepresentationItem)c);
            return relationship;
        }
    }
}
