/*
 * Decodes blocks through the cipher held by the base and rewraps the cipher's processing failures
 * as DecryptionException.
 */
using System;

internal sealed class DecryptingStream : CipherStreamBase {
    internal DecryptingStream(Cipher cipher, bool leaveOpen) : base(cipher, leaveOpen) {
    }

    public override int DecodeBlock(byte[] input, int inputOffset, int count, byte[] output, int outputOffset) {
        Cipher cipher = this.akgu as Cipher;
        // A null or non-Cipher value in akgu stops the decode before any bytes are written.
        if (cipher == null)
            throw new InvalidOperationException();
        try {
            return cipher.bdww(input, inputOffset, count, output, outputOffset);
        } catch (ProcessingException4 ex) {
            throw new DecryptionException(20, ex);
        }
    }
}
