/// <summary>
/// Contract with two Handle overloads: one consumes an hql and the other returns an afs.
/// </summary>
internal interface IHandler
{
    void Handle(hql value);

    afs Handle();
}
