/// <summary>
/// An observer host whose attach, detach and refresh calls do nothing. Create returns a new
/// instance on each call.
/// </summary>
internal sealed class NullEventListener : IObserverHost
{
    public static IObserverHost Create()
    {
        return new NullEventListener();
    }

    public void Attach(Observer observer)
    {
    }

    public void Detach(Observer observer)
    {
    }

    public void Refresh(Observer observer)
    {
    }
}
