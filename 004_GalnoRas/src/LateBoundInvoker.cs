/// <summary>
/// Calls a method looked up through ResourceLoader5 and returns its int result.
/// </summary>
internal static class LateBoundInvoker
{
    internal static int InvokeToInt(string str)
    {
        return (int)ResourceLoader5.GetInstance().TranslateMethod(ResourceLoader5.GetKey(), "AY5TdR@'K,", new object[] { str });
    }
}
