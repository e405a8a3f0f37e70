/// <summary>
/// Replaces the referenced target with a StateCopy built from it and always returns true; the
/// stream is not read.
/// </summary>
internal sealed class WrappingFilter
{
    internal bool WrapInPlace(ref RecordWithTarget target, System.IO.Stream stream)
    {
        StateCopy copy = new StateCopy(target);
        target = copy;
        return true;
    }
}
