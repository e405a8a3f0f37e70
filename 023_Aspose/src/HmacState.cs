/*
 * Computes a keyed hash over a shared HashEngine, HMAC style: Init derives the padded key and
 * saves inner and outer hash states, Update streams message bytes, and Finish produces the tag.
 * Init must run before Update or Finish.
 */
using System;
internal sealed class HmacState {
    private readonly int digestSize;
    private readonly int blockSize;
    private HashEngine innerState;
    private HashEngine outerState;
    private readonly byte[] inputPad;
    private readonly byte[] outputBuffer;
    private readonly HashEngine engine = new HashEngine();
    public HmacState() {
        digestSize = engine.GetDigestSize();
        blockSize = engine.GetByteLength();
        inputPad = new byte[blockSize];
        outputBuffer = new byte[blockSize + digestSize];
    }
    public void Init(byte[] key) {
        engine.Reset();
        int length = key.Length;
        // A key longer than one block is first hashed, and its digest is used as the key.
        if (length > blockSize) {
            engine.BlockUpdate(key, 0, length);
            engine.DoFinal(inputPad, 0);
            length = digestSize;
        } else {
            System.Array.Copy(key, 0, inputPad, 0, length);
        }
        // Zero-fills the rest of the block so that a short key is padded to blockSize.
        System.Array.Clear(inputPad, length, blockSize - length);
        System.Array.Copy(inputPad, 0, outputBuffer, 0, blockSize);
        HmacState.XorPad(inputPad, blockSize, 54);
        HmacState.XorPad(outputBuffer, blockSize, 92);
        // outerState is copied before the inner pad is absorbed, so it holds only the outer pad.
        outerState = engine.Copy();
        outerState.BlockUpdate(outputBuffer, 0, blockSize);
        engine.BlockUpdate(inputPad, 0, inputPad.Length);
        innerState = engine.Copy();
    }
    public int HashSize() {
        return digestSize;
    }
    public void Update(byte[] input, int offset, int count) {
        engine.BlockUpdate(input, offset, count);
    }
    public int Finish(byte[] output, int offset) {
        // The inner digest lands after the outer pad in outputBuffer, then it is hashed from the
        // restored outer state.
        engine.DoFinal(outputBuffer, blockSize);
        engine.Restore(outerState);
        engine.BlockUpdate(outputBuffer, blockSize, engine.GetDigestSize());
        int written = engine.DoFinal(output, offset);
        System.Array.Clear(outputBuffer, blockSize, digestSize);
        // Restoring innerState lets the next message reuse the same key without calling Init
        // again.
        engine.Restore(innerState);
        return written;
    }
    private static void XorPad(byte[] buffer, int length, byte value) {
        for (int h = 0; h < length; h++) {
            buffer[h] ^= value;
        }
    }
}
