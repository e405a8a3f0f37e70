using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
	/// <summary>
	/// Represents the trailing processing instruction (PI) XMP data structure.
	/// </summary>
	[ComVisible(false)]
	public sealed class XmpTrailerPI : IXmpType
	{
		private bool isWritable;


		/// <summary>
		/// Initializes a new instance of the <see cref="XmpTrailerPI" /> class.
		/// </summary>
		/// <param name="isWritable">if set to <c>true</c>, declares the XMP as writable.</param>
		public XmpTrailerPI(bool isWritable)
		{
			this.SetWritable(isWritable);
		}


		#region Properties


		/// <summary>
		/// Gets a value indicating whether the XMP is writable.
		/// </summary>
		/// <value>
		/// <c>true</c> if XMP is writable; otherwise, <c>false</c>.
		/// </value>
		public bool IsWritable
		{
			get { return this.isWritable; }
		}


		#endregion


		#region IXmpType Implementation


		/// <summary>
		/// Gets the XMP text representation.
		/// </summary>
		/// <returns>
		/// The textual representation of XMP type instance.
		/// </returns>
		public string GetXmpRepresentation()
		{
			// A writable packet gives <?xpacket end="w"?> and a read-only one gives <?xpacket
			// end="r"?>. The invariant culture keeps the output independent of the thread culture.
			return string.Format(CultureInfo.InvariantCulture, "<?{0} end=\"{1}\"?>", "xpacket", (this.IsWritable ? "w" : "r"));  // Adobe-defined predefined values.
		}


		#endregion


		#region Internals


		/// <summary>
		/// Only library code can change the flag after construction; the public surface only reads
		/// it.
		/// </summary>
		internal void SetWritable(bool isWritable)
		{
			this.isWritable = isWritable;
		}


		#endregion
	}
}
