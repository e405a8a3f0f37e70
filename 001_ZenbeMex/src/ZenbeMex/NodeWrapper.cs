/*
 * Wraps a source record, adding nothing to ReaderWrapperBase.
 */
namespace ZenbeMex
{
    internal sealed class NodeWrapper : ReaderWrapperBase
    {
        public NodeWrapper(ISourceRecord record) : base(record)
        {
        }
    }
}
