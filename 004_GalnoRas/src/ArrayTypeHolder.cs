/// <summary>
/// Holds, in a nested type, an array expression node and an index node, and takes the element type
/// from the array node's value type at construction; GetElementType yields null when that type is
/// not an array.
/// </summary>
internal sealed class ArrayTypeHolder : DeferredInvocation {
    private sealed class ArrayElementInfo : IObjectHolder, ExpressionTarget {
        private readonly System.Type elementType;
        private readonly ResolvableNode arrayNode;
        private readonly ResolvableNode indexNode;
        internal ArrayElementInfo(ResolvableNode arrayNode, ResolvableNode indexNode) {
            elementType = arrayNode.GetValueType().GetElementType();
            this.arrayNode = arrayNode;
            this.indexNode = indexNode;
        }
    }
}
