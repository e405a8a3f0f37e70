/*
 * Holds this directory's thumbnail offset and length as named entries in the base dictionary,
 * written by internal setters and read back as long with 0 passed as ToStruct's fallback; a
 * position value sits apart in a plain field.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw
{
	/// <summary>
	/// The image file directory one package.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class RawIFD1Package : RawDictionaryBasePackage
	{

		#region Fields
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _position;

		/// <summary>
		/// Returns the position field, which stays 0 until SetCachedValue is called.
		/// </summary>
		internal long GetCachedValue()
		{
			return _position;
		}
		internal void SetCachedValue(long set)
		{
			_position = set;
		}
		#endregion

		#region Methods
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			return new PropertyDescriptorSource();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the thumbnail offset.
		/// </summary>
		public long ThumbnailOffset
		{
			// The key must match the one SetThumbnailOffset writes, or reads and writes use
			// different entries.
			get { return GetValue("ThumbnailOffset").ToStruct<long>(0L); }
		}
		internal void SetThumbnailOffset(long value)
		{
			SetValue("ThumbnailOffset", value);
		}

		/// <summary>
		/// Gets the length of the thumbnail.
		/// </summary>
		public long ThumbnailLenght
		{
			get { return GetValue("ThumbnailLenght").ToStruct<long>(0L); }
		}
		internal void SetThumbnailLenght(long value)
		{
			SetValue("ThumbnailLenght", value);
		}
		#endregion
	}
}
