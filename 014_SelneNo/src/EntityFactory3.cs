[Label]
internal sealed class EntityFactory3 : IPageProvider
{
    public EntityFactory3()
    {
    }

    /// <summary>
    /// Creates the entity instance.
    /// </summary>
    /// <returns>Returns a new <see cref="DefaultEntity"/>.</returns>
    public CadEntity5 GetPage()
    {
        return new DefaultEntity();
    }
}
