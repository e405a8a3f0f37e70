/*
 * Base type for brushes that build a drawing brush on demand.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain.Extensions
{
	/// <summary>
	/// Base class of brushes
	/// </summary>
	[ComVisible(false)]
	public abstract class Brush
	{
		/// <summary>
		/// The base version returns null whatever the settings or size.
		/// </summary>
		internal virtual System.Drawing.Brush CreateBrush(SignatureSettings settings, int width, int height)
		{
			return null;
		}
	}
}
