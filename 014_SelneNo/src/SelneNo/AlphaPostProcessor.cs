/*
 * Hooks around each conversion: alua is XORed with alug before it; after it, alub's top byte
 * becomes 0xFF (-16777216) for four-channel formats and, if altw is set, ReorderPixelBytes
 * reorders alub by aluh.
 */
namespace SelneNo
{
    internal sealed partial class AlphaPostProcessor : PixelConverterBase
    {
        protected override void InitializeState()
        {
            this.boeh = this.ackl.ChannelsCount == 4;
            this.altz = new float[3];
        }

        protected override void OnBeforeConvert() => this.alua ^= this.alug;

        protected override void OnAfterConvert()
        {
            if (this.boeh)
                this.alub |= -16777216;
            if (!this.altw)
                return;
            this.alub = PixelConverterBase.ReorderPixelBytes(this.alub, this.aluh);
        }
    }
}
