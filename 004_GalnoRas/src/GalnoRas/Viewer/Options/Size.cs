using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// Options for pages size.
	/// </summary>
	[ComVisible(false)]
	public class Size
	{
		#region Fields

		/// <summary>
		/// 100% size
		/// </summary>
		public static readonly Size FullSize = new Size(100);

		/// <summary>
		/// 50% size
		/// </summary>
		public static readonly Size HalfSize = new Size(50);

		/// <summary>
		/// 33% size
		/// </summary>
		public static readonly Size OneThird = new Size(33);

		/// <summary>
		/// Being a byte, this cannot be negative or exceed 255. The constructor narrows it further
		/// to 1 to 100, and there is no setter afterwards.
		/// </summary>
		private readonly byte relativeSize;

		#endregion				

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Size"/> class.
		/// </summary>
		/// <param name="relativeSize">Relative size in percentage.</param>		
		/// <exception cref="ArgumentOutOfRangeException">
		/// Valid values must be between 1 and 100 inclusively.
		/// </exception>
		public Size(byte relativeSize)
		{
			// Zero and anything from 101 to 255 throw. Both limits are inclusive, so 1 and 100 are
			// accepted.
			if (relativeSize == 0 || relativeSize > 100)
			{
				throw new ArgumentOutOfRangeException("relativeSize", relativeSize, "Valid values must be between 1 and 100 inclusively.");
			}
			
			this.relativeSize = relativeSize;	
		}

		#endregion

		#region Properties		

		/// <summary>
		/// Gets the relative size.
		/// </summary>
		/// <value>
		/// The relative size.
		/// </value>
		public byte RelativeSize
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return relativeSize;
			}
		}

		#endregion
	}
}
