/*
 * Wraps a byte array: the internal constructor keeps the caller's array reference without copying,
 * and Data reads or replaces that same reference.
 */
namespace Aspose.Drawing.Drawing2D
{
    public sealed class RegionData
    {
        byte[] data;

        internal RegionData(byte[] data)
        {
            this.data = data;
        }

        public byte[] Data
        {
            get { return this.data; }
            set { this.data = value; }
        }
    }
}
