/*
 * Exception type deriving from CodecException5; the parameterless constructor passes a null
 * message.
 */
namespace SelneNo
{
    internal sealed class EmptyTextNode : CodecException5
    {
        public EmptyTextNode()
            : base(null)
        {
        }

        public EmptyTextNode(string message)
            : base(message)
        {
        }
    }
}
