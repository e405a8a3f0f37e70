/*
 * Adds nothing of its own; all behavior comes from CachedTransformConverter.
 */
#pragma warning disable


internal sealed class ClampHelper : CachedTransformConverter
{
    public ClampHelper()
    {
    }
}
