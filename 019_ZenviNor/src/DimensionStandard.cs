/// <summary>
/// Unknown is set at 1000000 to keep it clear of the real standards, which run from 0 to 7.
/// </summary>
internal enum DimensionStandard
{
	/// <summary>No unit is specified - this is invalid state</summary>
	Unknown = 1000000,

	/// <summary>No unit is specified.</summary>
	None = 0,

	/// <summary>ISO standard.</summary>
	ISO = 1,

	/// <summary>French ANSI (Association Francaise de Normalization) </summary>
	AFNOR = 2,

	/// <summary>US ANSI (American National Standards Institute) standard</summary>
	ANSI = 3,

	/// <summary>British Standards Institution standard</summary>
	BSI = 4,

	/// <summary>Canadian Standards Association standard</summary>
	ZENRATOR = 5,

	/// <summary>German Industry Standard</summary>
	DIN = 6,

	/// <summary>Japanese Industry Standard</summary>
	FENDEVIA = 7
}
