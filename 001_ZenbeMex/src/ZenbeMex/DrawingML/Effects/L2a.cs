/*
 * Encrypts or decrypts a whole byte array with a key derived from a password, choosing one of two
 * algorithm paths by comparing a name string from the context. The password is encoded as UTF-8,
 * digested with a hash named by the context, then passed with three more context values to Tg.a to
 * form the key; the initialization vector also comes from the context. One path transforms
 * fixed-size blocks and pads the last one, the other processes the data in one call plus a final
 * call and turns any failure into an IncorrectPasswordException.
 */
using System;
using System.IO;
using ZenbeMex;

namespace ZenbeMex.DrawingML.Effects
{
    internal sealed class L2a
    {
        public L2a()
        {
        }

        internal static MemoryStream EncryptAESFile(byte[] input, string password, IYa context)
        {
            return EncryptAESFileInternal(input, password, context, false);
        }

        internal static MemoryStream DecryptAESFile(byte[] input, string password, IYa context)
        {
            return EncryptAESFileInternal(input, password, context, true);
        }

        /// <summary>
        /// Both public entry points end here and differ only in the direction flag given to Dg; a
        /// name matching neither string raises InvalidOperationException carrying that name.
        /// </summary>
        private static MemoryStream EncryptAESFileInternal(byte[] input, string password, IYa context, bool isDecryption)
        {
            HYa framesDbfile = context.p();
            byte[] keyBytes = GetKeyBytes(password, context);
            byte[] initVector = context.p().f();
            if (iEb.i(-612568454) == framesDbfile.g())
            {
                Cg symmetricAlgorithm = Dg.e(isDecryption, keyBytes, initVector);
                return EncodeAES(input, symmetricAlgorithm);
            }
            else if (iEb.i(-612374370) == framesDbfile.g())
            {
                Cg rc4Algorithm = Dg.f(isDecryption, keyBytes, initVector);
                return EncodePackage(input, rc4Algorithm);
            }
            throw new System.InvalidOperationException(string.Format(iEb.i(-612568465), framesDbfile.g()));
        }

        private static MemoryStream EncodePackage(byte[] input, Cg rc4Algorithm)
        {
            // The buffer size comes from h(input.Length) and may exceed what j and n return; the
            // stream is cut to their sum, which has to stay within that buffer.
            byte[] output = new byte[rc4Algorithm.h(input.Length)];
            int resultLength;
            try
            {
                resultLength = rc4Algorithm.j(input, output, 0);
                resultLength += rc4Algorithm.n(output, resultLength);
            }
            catch (Exception)
            {
                throw new IncorrectPasswordException(iEb.i(-613367062));
            }
            var output2 = new System.IO.MemoryStream(output);
            output2.SetLength(resultLength);
            return output2;
        }

        private static MemoryStream EncodeAES(byte[] input, Cg rijdaelAlgorithm)
        {
            int blockSize = rijdaelAlgorithm.c();
            // For 40 bytes with a 16-byte block: three steps, a 48-byte buffer and last offset 32;
            // the loop transforms offsets 0 and 16, then the 8 remaining bytes are copied into a
            // zero-filled block and transformed at 32.
            int stepsNeeded = (int)System.Math.Ceiling((double)input.Length / blockSize);
            int newBufferLength = stepsNeeded * blockSize;
            byte[] complementedBuffer = new byte[newBufferLength];
            int currentStep = 0;
            int endIndexToProcess = newBufferLength - blockSize;
            while (currentStep < endIndexToProcess)
            {
                rijdaelAlgorithm.e(input, currentStep, complementedBuffer, currentStep);
                currentStep += blockSize;
            }
            if (input.Length == newBufferLength)
                rijdaelAlgorithm.e(input, endIndexToProcess, complementedBuffer, endIndexToProcess);
            else
            {
                byte[] buffer = new byte[blockSize];
                int bytesRemaining = input.Length - endIndexToProcess;
                Array.Copy(input, endIndexToProcess, buffer, 0, bytesRemaining);
                rijdaelAlgorithm.e(buffer, 0, complementedBuffer, endIndexToProcess);
            }

            var output = new System.IO.MemoryStream(complementedBuffer);
            // The stream keeps the input's length, so the padding bytes of the last block are
            // dropped from the result.
            output.SetLength(input.Length);
            return output;
        }

        private static byte[] GetKeyBytes(string password, IYa context)
        {
            byte[] passwordBytes = GetPasswordBytes(password, context.r().g());
            MYa pog = context.q();
            byte[] keyBytes = Tg.a(passwordBytes, pog.h(), pog.l(), pog.k());
            return keyBytes;
        }

        private static byte[] GetPasswordBytes(string password, string hashAlgorithm)
        {
            byte[] unicodeBytes = System.Text.Encoding.UTF8.GetBytes(password);
            Lg digest = Kg.i(hashAlgorithm);
            return Pg.b(digest, unicodeBytes);
        }
    }
}
