/// <summary>
/// Holds a notifier made with the given capacity and subscribed to the source's state, and AddPath
/// forwards each command to it. Create returns null for a null source instead of constructing one.
/// </summary>
internal sealed class PathRasterizer2 : IRootProvider
{
    private readonly StateChangeNotifier notifier;

    private PathRasterizer2(int capacity, IContentSource source)
    {
        notifier = new StateChangeNotifier(capacity);
        notifier.Subscribe(source.GetState());
    }

    StateChangeNotifier IRootProvider.GetNotifier()
    {
        return notifier;
    }

    internal static PathRasterizer2 Create(int capacity, IContentSource source)
    {
        if (source != null)
        {
            return new PathRasterizer2(capacity, source);
        }

        return null;
    }

    internal void AddPath(PathCommand command)
    {
        notifier.Update(command);
    }
}
