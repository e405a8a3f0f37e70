/*
 * Produces keystream in 64-byte blocks from the state array ctnr and XORs it with the input,
 * advancing the counter word at index 12 once per block. Initialize loads a 32-byte key into
 * entries from index 4 and the iv into three entries from index 13. tnf.efyz turns ctnp and ctnr
 * into one keystream block. ProcessBlocks handles any length through 128-byte, 64-byte and partial
 * steps; ProcessBlock and ProcessDoubleBlock first check a byte count through ctny.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenbeMex
{
    internal sealed class StreamCipherState : men
    {
        public StreamCipherState()
        {
        }

        [SpecialName]
        public override string GetAlgorithmName()
        {
            return StringTable.cgza(1246036626);
        }

        [SpecialName]
        protected override int GetCounterIndex()
        {
            return 12;
        }

        protected override void IncrementCounter()
        {
            // When the increment wraps the counter word to zero, the method throws rather than
            // start the counter over.
            if (++ctnr[12] == 0)
            {
                throw new InvalidOperationException(StringTable.cgza(1246036609));
            }
        }

        protected override void ResetCounter()
        {
            ctnr[12] = 0;
        }

        /// <summary>
        /// A null key reloads only the iv and keeps the key entries already in ctnr. A non-null key
        /// must be exactly 32 bytes and is converted into eight entries starting at index 4.
        /// </summary>
        protected override void Initialize(byte[] key, byte[] iv)
        {
            if (key != null)
            {
                if (key.Length != 32)
                {
                    throw new ArgumentException(GetAlgorithmName() + StringTable.cgza(1246036572));
                }

                ctny(key.Length, ctnr, 0);
                ByteWordConverter.bxnj(key, 0, ctnr, 4, 8);
            }

            ByteWordConverter.bxnj(iv, 0, ctnr, 13, 3);
        }

        protected override void SetKeyStream(byte[] output)
        {
            tnf.efyz(ctnp, ctnr, output);
        }

        /// <summary>
        /// Requires ctnu to be set and ctnq to be zero. Works through 128-byte steps, then one
        /// 64-byte step, then a partial block that uses the start of a fresh keystream block; 200
        /// bytes take one double block, one single block and 8 remaining bytes. The counter word is
        /// set back to zero at the end, so the next call starts again from counter 0.
        /// </summary>
        internal void ProcessBlocks(byte[] input, int inputOff, int length, byte[] output, int outputOff)
        {
            if (!ctnu)
                throw new InvalidOperationException(GetAlgorithmName() + StringTable.cgza(1246036669));

            if (ctnq != 0)
            {
                throw new InvalidOperationException(GetAlgorithmName() + StringTable.cgza(1246036536));
            }

            ArgumentChecker.efme(input, inputOff, length, StringTable.cgza(1247082355));
            ArgumentChecker.efmf(output, outputOff, length, StringTable.cgza(1247080644));

            while (length >= 128)
            {
                ProcessDoubleBlock(input, inputOff, output, outputOff);
                inputOff += 128;
                length -= 128;
                outputOff += 128;
            }

            if (length >= 64)
            {
                ProcessSingleBlock(input, inputOff, output, outputOff);
                inputOff += 64;
                length -= 64;
                outputOff += 64;
            }

            if (length > 0)
            {
                SetKeyStream(ctnt);
                IncrementCounter();

                for (int i = 0; i < length; i++)
                {
                    output[outputOff + i] = (byte)(input[i + inputOff] ^ ctnt[i]);
                }
            }

            // Reset counter
            ctnr[12] = 0;
        }

        internal void ProcessBlock(byte[] input, int inOff, byte[] output, int outOff)
        {
            if (!ctnu)
            {
                throw new InvalidOperationException(GetAlgorithmName() + StringTable.cgza(1246036669));
            }

            // ProcessBlocks reaches this ctny check only through ProcessDoubleBlock; its single
            // 64-byte step and ProcessSingleBlock do not check.
            if (ctny(64u))
            {
                throw new pnw(StringTable.cgza(1246036510));
            }

            ProcessSingleBlock(input, inOff, output, outOff);
        }

        internal void ProcessDoubleBlock(byte[] input, int inOff, byte[] output, int outOff)
        {
            if (!ctnu)
            {
                throw new InvalidOperationException(GetAlgorithmName() + StringTable.cgza(1246036669));
            }

            if (ctny(128u))
            {
                throw new pnw(StringTable.cgza(1246036510));
            }

            ProcessSingleBlock(input, inOff, output, outOff);
            ProcessSingleBlock(input, inOff + 64, output, outOff + 64);
        }

        /// <summary>
        /// Fills ctnt with one keystream block, advances the counter, then XORs 64 bytes; input and
        /// output must each hold 64 bytes from their offsets.
        /// </summary>
        internal void ProcessSingleBlock(byte[] input, int inOff, byte[] output, int outOff)
        {
            tnf.efyz(ctnp, ctnr, ctnt);
            IncrementCounter();

            // XOR keystream with input
            for (int i = 0; i < 64; ++i)
            {
                output[outOff + i] = (byte)(ctnt[i] ^ input[inOff + i]);
            }
        }
    }
}
