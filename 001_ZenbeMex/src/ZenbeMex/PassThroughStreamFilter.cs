/*
 * A Compressor base whose WrapStream returns the given stream unchanged, adding no wrapping layer.
 */
using System.IO;

namespace ZenbeMex
{
	internal abstract class PassThroughStreamFilter : Compressor
	{
		protected PassThroughStreamFilter()
		{
		}

		protected override Stream WrapStream(Stream d)
		{
			return d;
		}
	}
}
