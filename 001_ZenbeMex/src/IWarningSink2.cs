/*
 * Declares reporting a WarningType with a description, a warning count, subscribing with a
 * PropertyBag4, an enabled check, and settings and info getters.
 */
using ZenbeMex;

internal interface IWarningSink2
{
	void Warn(WarningType warningType, string description);
	int GetWarningCount();
	void Subscribe(PropertyBag4 properties);
	ElementWriter4 GetSettings();
	bool IsEnabled();
	ExportMode3 GetWarningInfo();
}
