internal static partial class LoaderRegistryHolder
{
    private static readonly NumericFormatter _repository;

    static LoaderRegistryHolder()
    {
        _repository = new NumericFormatter();
        // The Handle method group is registered for both save and load events, once, when the
        // static constructor runs.
        _repository.Register(new NumericFormatter.SaveEventHandler(Handle));
        _repository.Register(new NumericFormatter.LoadEventHandler(Handle));
    }
}
