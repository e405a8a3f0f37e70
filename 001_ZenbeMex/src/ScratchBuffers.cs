/// <summary>
/// Allocates scratch arrays for a CodecBinding once. It creates an output buffer of
/// CodecBinding.aaif bytes, a work buffer sized by qjm.dpfn(aaje * 2), and aaje slots. Each slot
/// holds head and tail buffers of aajh bytes, aaja uint indexes, and left and right buffers of aajb
/// and aaji bytes. A slot gets a tag buffer only when aajd is positive; otherwise its tag buffer is
/// null. The array references are readonly, but their contents can be written.
/// </summary>
internal sealed class ScratchBuffers
{
    internal readonly byte[] workBuffer;
    internal readonly byte[] outputBuffer;
    internal readonly ScratchSlot[] slots;

    internal ScratchBuffers(CodecBinding binding)
    {
        this.outputBuffer = new byte[CodecBinding.aaif];
        this.workBuffer = new byte[qjm.dpfn(binding.aaje * 2)];
        this.slots = new ScratchSlot[binding.aaje];
        for (int i = 0; i < this.slots.Length; i++)
        {
            this.slots[i] = new ScratchSlot(binding);
        }
    }

    internal sealed class ScratchSlot
    {
        internal readonly byte[] headBuffer;
        internal readonly byte[] tailBuffer;
        internal readonly uint[] indexes;
        internal readonly byte[] leftBuffer;
        internal readonly byte[] rightBuffer;
        internal readonly byte[] tagBuffer;

        internal ScratchSlot(CodecBinding binding)
        {
            this.headBuffer = new byte[binding.aajh];
            this.tailBuffer = new byte[binding.aajh];
            this.indexes = new uint[binding.aaja];
            this.leftBuffer = new byte[binding.aajb];
            this.rightBuffer = new byte[binding.aaji];

            if (binding.aajd > 0)
            {
                this.tagBuffer = new byte[binding.aajd];
            }
            else
            {
                this.tagBuffer = null;
            }
        }
    }
}
