/*
 * Internal PDF comparison annotation kinds, where Text is 0 and Popup is 1.
 */
using System;

namespace GalnoRas.Comparison.Pdf.Contracts.Enum
{
	internal enum ComparisonAnnotationType
	{
		Text,
		Popup
    }
}
