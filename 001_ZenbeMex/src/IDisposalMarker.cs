/// <summary>
/// Lets an object be marked as disposed through a single parameterless call.
/// </summary>
internal interface IDisposalMarker
{
    void MarkDisposed();
}
