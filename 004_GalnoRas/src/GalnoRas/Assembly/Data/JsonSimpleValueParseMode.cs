namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// The JsonSimpleValueParseMode enumeration. 
	/// This member can be used when the source json data should only contain simple value types like numbers,
	/// booleans strings and dates.
	/// </summary>
	public enum JsonSimpleValueParseMode
	{
		/// <summary>
		/// Arbitrary simple values are allowed in this mode. e.g. single value Json that only contains string/number etc. would be allowed.
		/// </summary>
		Loose,

		/// <summary>
		/// Only simple value arrays and objects containing nested objects, arrays and simple values are allowed in strict mode.
		/// </summary>
		Strict,
	}
}
