using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
	/// <summary>
	/// Twenty-eight by Four Point Structure - The POINT28_4 Object defines the x and y coordinates of a point.
	/// </summary>
	public sealed class EmfPoint28To4 : EmfObject
	{
		/// <summary>
		/// Both coordinates use the same EmfBitFix28To4 form and are set independently of each
		/// other.
		/// </summary>
		private EmfBitFix28To4 x;

		/// <summary>
		/// Point's x coordinate
		/// </summary>
		public EmfBitFix28To4 X { get => this.x; set => this.x = value; }

		private EmfBitFix28To4 y;

		/// <summary>
		/// Point's y coordinate
		/// </summary>
		public EmfBitFix28To4 Y { get => this.y; set => this.y = value; }
	}
}
