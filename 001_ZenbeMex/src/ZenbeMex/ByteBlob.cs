/*
 * Keeps a byte array taken from the constructor through ByteArrayHelper.achy, and both getters
 * return the stored array passed through that same helper.
 */
using ZenbeMex.Revisions;

#nullable disable
namespace ZenbeMex
{
  internal sealed class ByteBlob : bxp
  {
    internal readonly byte[] data;

        public ByteBlob(DrawMode2 mode, byte[] bytes) : base(true, mode) => this.data = ByteArrayHelper.achy(bytes);

        public byte[] GetDataCopy() => ByteArrayHelper.achy(this.data);

        public byte[] GetDataSnapshot() => ByteArrayHelper.achy(this.data);
  }
}
