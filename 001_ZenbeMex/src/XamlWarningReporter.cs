/*
 * A WarningSourceBase for a document, whose Source override always returns WarningSource.Xaml.
 */
using ZenbeMex;
internal sealed class XamlWarningReporter : WarningSourceBase
{
	public XamlWarningReporter(ZenbeMex.Document document)
		: base(document)
	{
	}

	protected override ZenbeMex.WarningSource Source()
	{
		return ZenbeMex.WarningSource.Xaml;
	}
}
