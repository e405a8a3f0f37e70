/*
 * Builds on yFh with a new LFh, optionally passing a flag.
 */
namespace AsposeInternal
{
	internal sealed class DefaultWriter : yFh
	{
		public DefaultWriter() : base(new LFh()) { }

		public DefaultWriter(bool flag) : base(new LFh(), flag) { }
	}
}
