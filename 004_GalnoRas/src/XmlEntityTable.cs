/// <summary>
/// Represents a hash of XML entities.
/// </summary>
internal sealed partial class XmlEntityTable : ParameterTable {

	/// <summary>
	/// The XML entities.
	/// </summary>
	internal static readonly XmlEntityTable Instance = Create();

	/// <summary>
	/// Creates the table of the predefined XML entities.
	/// </summary>
	private static XmlEntityTable Create() {
		// The capacity of 5 matches the five predefined entities. Keys keep the trailing semicolon
		// but carry no leading ampersand.
		XmlEntityTable res = new XmlEntityTable(5);
		res.Add("amp;", "&");
		res.Add("apos;", "'");
		res.Add("gt;", ">");
		res.Add("lt;", "<");
		res.Add("quot;", "\"");
		return res;
	}
}
