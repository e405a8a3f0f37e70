/*
 * Models a STEP relationship whose only own field is a transformation reference. It derives from
 * StepRepresentationItem rather than StepRepresentationRelationship, so it has no Rep1, Rep2 or
 * description. Read resolves the reference from the node's single child through a callback, and
 * EnumerateNameValues writes it after the base values.
 */
namespace ZenviNor.FileFormats.Stp.Items
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class StepRepresentationRelationshipWithTransformation : StepRepresentationItem
    {
        private StepTransformation transformation;

        public override StepItemType ItemType => StepItemType.RepresentationRelationshipWithTransformation;

        public StepTransformation Transformation { get => transformation; set => transformation = value; }

        internal override IEnumerable<StepRepresentationItem> __need58220b5930ea62350a17a()
        {
            // Yields only the transformation, which may be null.
            yield return Transformation;
        }

        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            foreach (var c in base.EnumerateNameValues(writer))
                yield return c;
            yield return writer.ResolveReference(Transformation);
        }

        internal static StepRepresentationRelationshipWithTransformation Read(StepReferenceResolver resolver, Node3 node)
        {
            var relationship = new StepRepresentationRelationshipWithTransformation();
            // Name is not read here; the child count is checked against one, the transformation
            // reference.
            ValueReaderExtensions.RequireCount(node, 1);
            // Assignment waits for the resolver's callback; the cast throws if the resolved item
            // is not a StepTransformation.
            resolver.ResolveReference(node.GetChildren()[0], c => relationship.Transformation = (StepTransformation)c);
            return relationship;
        }
    }
}
