/*
 * Holds HTML loading settings as plain mutable fields with no logic; every flag starts false,
 * BaseUri and ResourceLoader start null, and WordVersion starts at Word2019.
 */
using ZenbeMex;

using ZenbeMex.Settings;

using ZenbeMex.Loading;
internal sealed class HtmlLoadOptions
{
	internal bool ScriptsEnabled;

	internal bool StylesEnabled;

	internal MsWordVersion WordVersion = MsWordVersion.Word2019;

	internal HtmlControlType ControlType;

	internal bool ImagesEnabled;

	internal bool FormsEnabled;

	internal string BaseUri;

	internal bool ExpandTables;

	internal bool OptionFlag1;

	internal bool OptionFlag2;

	internal bool OptionFlag3;

	internal bool StrictParsing;

	internal INameValidator ResourceLoader;
}
