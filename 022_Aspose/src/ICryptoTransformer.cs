/*
 * Encrypts an input byte range into an output buffer using a random number generator, returns an
 * Int32, and reports the block size and IV size.
 */
using System;
using System.Security.Cryptography;

internal interface ICryptoTransformer {
    Int32 GetBlockSize();
    Int32 GetIvSize();
    Int32 Encrypt(Byte[] input, Int32 inputOffset, Int32 inputCount, Byte[] output, Int32 outputOffset, RandomNumberGenerator random);
}
