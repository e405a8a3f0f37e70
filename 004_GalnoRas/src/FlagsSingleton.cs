/// <summary>
/// Single shared SingletonBase instance whose Mode is fixed to ConversionMode.Block by its private
/// constructor; GetInstance returns it.
/// </summary>
internal sealed class FlagsSingleton : SingletonBase {
    private FlagsSingleton() {
        Mode = ConversionMode.Block;
    }
    private static readonly FlagsSingleton instance = new FlagsSingleton();
    public static FlagsSingleton GetInstance() {
        return instance;
    }
}
