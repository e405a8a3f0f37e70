/// <summary>
/// Holds one process-wide AppInfo, set by SetInstance and read by GetInstance (null until set).
/// Subclasses supply the name, version and edition, which GetFullTitle and GetCopyright, using the
/// current year, put into resource format strings.
/// </summary>
internal abstract class AppInfo
{
	public abstract string Publisher();
	public abstract string Version();
	public abstract string ProductName();
	public abstract string Edition();
	public static void SetInstance(AppInfo info)
	{
		AppInfo.instance = info;
	}
	public static AppInfo GetInstance()
	{
		return AppInfo.instance;
	}
	public string GetFullTitle()
	{
		string format = ResourceStrings.azv(844100750);
		return string.Format(format, this.ProductName(), this.Version());
	}
	public string GetCopyright()
	{
		string format = ResourceStrings.azv(844100792);
		return string.Format(format, this.ProductName(), global::System.DateTime.Now.Year);
	}
	private static AppInfo instance;
}
