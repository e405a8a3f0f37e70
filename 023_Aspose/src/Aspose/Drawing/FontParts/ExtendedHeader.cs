/*
 * Extends BitmapV4Header with four more 32-bit values, which the byte constructor reads from
 * offsets 108, 112, 116 and 120 after the base class has parsed the buffer. Each value has a
 * getter and a setter, and CopyTo uses these pairs to copy all four from one header to another.
 */
using System;

namespace Aspose.Drawing.FontParts
{
	#region Class ExtendedHeader
	internal sealed class ExtendedHeader : BitmapV4Header
	{
		#region Fields
		private long intent;

		private long profileData;

		private long profileSize;

		private long reserved;
		#endregion

		#region Constructors and Destructors
		internal ExtendedHeader()
		{
		}

		internal ExtendedHeader(byte[] data)
			: base(data)
		{
			// Shorter headers end before these fields
			if (data.Length >= 124)
			{
				// BitConverter reads in the machine's byte order, and the unsigned result is held
				// in a long, so values above int.MaxValue stay positive.
				this.intent = BitConverter.ToUInt32(data, 108);

				this.profileData = BitConverter.ToUInt32(data, 112);

				this.profileSize = BitConverter.ToUInt32(data, 116);

				this.reserved = BitConverter.ToUInt32(data, 120);
			}
		}
		#endregion

		#region Public Methods

		public long GetFlags()
		{
			return this.intent;
		}

		public void SetFirst(long value)
		{
			this.intent = value;
		}

		public long GetLength()
		{
			return this.profileData;
		}
		public void SetSecond(long value)
		{
			this.profileData = value;
		}
		public long ColorsUsed()
		{
			return this.profileSize;
		}
		public void SetThird(long value)
		{
			this.profileSize = value;
		}
		public long ColorsImportant()
		{
			return this.reserved;
		}

		public void SetFourth(long value)
		{
			this.reserved = value;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Only these four fields are copied, and the fields b inherits are left as they were.
		/// </summary>
		internal static void CopyTo(ExtendedHeader a, ExtendedHeader b)
		{
			b.SetFirst(a.GetFlags());
			b.SetSecond(a.GetLength());
			b.SetThird(a.ColorsUsed());
			b.SetFourth(a.ColorsImportant());
		}
		#endregion
	}
	#endregion
}
