/*
 * Defines a receiver for a byte array passed with a separate length.
 */
namespace Aspose.PSD
{
	public interface IBufferProcessor
	{
		void ProcessBuffer(byte[] buffer, int bufferLength);
	}
}
