/*
 * Base for image data sources that wrap a stream and apply themselves to an OffsetTableWriter. It
 * carries a cancellation token that stays CancellationToken.None until set.
 */
using System.IO;
using System.Threading;

internal abstract class ImageDataSourceBase
	{
		protected CancellationToken cancellationToken;
		[Portable(true)]
		internal abstract Stream WrapStream(Stream stream);
		[Portable(true)]
		internal abstract void Apply(OffsetTableWriter writer);
		internal CancellationToken GetCancellationToken()
		{
			return cancellationToken;
		}
		internal void SetCancellationToken(CancellationToken value)
		{
			cancellationToken = value;
		}
	}
