/// <summary>
/// Returns the int produced by invoking a resource-loaded target with the given string.
/// </summary>
internal static class ResultCodeHelper {
    internal static int GetResultCode(string value) {
        return (int)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetTarget(), "l^aZ>R@'K%", new object[1] {
            value
        });
    }
}
