internal sealed partial class SingletonFactory : ConverterBase
{
    private SingletonFactory()
    {
    }

    /// <summary>
    /// Built once when the type initializes; the private constructor leaves it as the only
    /// instance.
    /// </summary>
    private static readonly SingletonFactory instance = new SingletonFactory();

    public static SingletonFactory GetInstance()
    {
        return instance;
    }

    #region ConverterBase Members

    public override System.Func<NodeData, object> CreateConverter(ConversionContext2 rare)
    {
        // Each call gets a fresh DelegateState, so each returned delegate keeps the context it was
        // made with.
        DelegateState state = new DelegateState();
        state.context = rare;
        return new System.Func<NodeData, object>(state.Convert);
    }
    #endregion

    private sealed partial class DelegateState
    {
        public ConversionContext2 context;
    }
}
