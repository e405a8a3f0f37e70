/*
 * Checks a field structure node's children by running a ChildNodeValidator for each child between
 * the visitor's start and end callbacks.
 */
namespace ZenbeMex.Fields
{
    internal sealed class FieldChildrenValidator : FieldValidatorNode
    {
        // ReSharper disable once SuggestBaseTypeForParameter
        internal FieldChildrenValidator(ValidatorNodeParent parent)
            : base(parent)
        {
        }

        internal override void Accept(IValidationVisitor visitor)
        {
            // The cast requires the validated node to be a FieldStructureNode; any other node type
            // throws InvalidCastException here.
            var @this = (FieldStructureNode)GetNode();
            visitor.VisitStart(this);

            foreach (FieldStructureNode node in @this.GetChildren())
                new ChildNodeValidator(node).Accept(visitor);

            visitor.VisitEnd(this);
        }
    }
}
