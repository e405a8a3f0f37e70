/// <summary>
/// Implements IShortWriter with a Write that ignores all its arguments.
/// </summary>
internal sealed class EmptyShortArrayHandler : IShortWriter
{
        public EmptyShortArrayHandler()
        {
        }

        public void Write(short[] values, int offset, int count, int stride)
        {
        }
}
