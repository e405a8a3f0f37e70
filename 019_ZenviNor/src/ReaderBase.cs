/// <summary>
/// Processing context whose subclasses handle a ToleranceValue node.
/// </summary>
abstract class ReaderBase : ProcessingContextBase
{
    internal abstract void ProcessNode(ToleranceValue node);
}
