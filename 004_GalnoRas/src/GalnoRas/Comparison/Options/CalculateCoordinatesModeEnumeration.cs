using System;

namespace GalnoRas.Comparison.Options
{	
	/// <summary>
	/// The Calculate Coordinates Mode Enumeration
	/// </summary>
	public enum CalculateCoordinatesModeEnumeration
	{
		/// <summary>
		/// The source
		/// </summary>
		Source,
		/// <summary>
		/// The target
		/// </summary>
		Target,
		/// <summary>
		/// The result
		/// </summary>
		Result,
	}
}
