/*
 * JavaScript action that opens a URL through a launchURL call.
 */
#nullable enable

internal sealed class LaunchUrlScript : JavaScriptAction
{
    internal LaunchUrlScript(string p1, bool p2) {
        SetScript(BuildScript(p1, p2));
    }

    private static string BuildScript(string p1, bool p2) {
        string format = "app.launchURL(\"{0}\", {1});";
        string arg = UriElement.NormalizeUri(p1);
        bool flag = p2;
        // For a URI that NormalizeUri returns as u, with p2 true, the script is app.launchURL("u",
        // true);.
        return string.Format(format, arg, flag ? "true" : "false");
    }
}
