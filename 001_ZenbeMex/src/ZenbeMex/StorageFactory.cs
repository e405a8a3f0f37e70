/*
 * Picks the bit reader used for loading. It tries a SecurePasswordBuffer and keeps it only if a
 * write-then-read self test passes; otherwise it falls back to a ByteList. An exception during
 * construction or testing also leads to the fallback, after the buffer is disposed, unless it
 * signals thread abort or interruption.
 */
using System;
using System.Threading;

namespace ZenbeMex
{
    internal static class StorageFactory
    {
        public static IBitReader CreateLoader()
        {
            return StorageFactory.TryCreateSecureBuffer() ?? new ByteList();
        }

        private static IBitReader TryCreateSecureBuffer()
        {
            IBitReader result;
            SecurePasswordBuffer buffer = null;
            try
            {
                buffer = new SecurePasswordBuffer();
                bool flag = !StorageFactory.PassesSelfTest(buffer);
                if (flag)
                {
                    buffer.Dispose();
                    result = null;
                }
                else
                {
                    result = buffer;
                }
            }
            catch (Exception exception) when (!StorageFactory.IsThreadTermination(exception))
            {
                buffer?.Dispose();
                result = null;
            }
            return result;
        }

        private static bool IsThreadTermination(Exception exception)
        {
            return exception is ThreadAbortException || exception is ThreadInterruptedException;
        }

        private static bool PassesSelfTest(IBitReader reader)
        {
            byte[] array = new byte[]
            {
                0,
                130,
                byte.MaxValue
            };
            for (int i = 0; i < array.Length; i++)
            {
                byte by = array[i];
                reader.WriteBits(i, ref by);
            }
            // After three bytes are written at indexes 0 to 2, ReadBit must return 3 or the buffer
            // is rejected.
            bool flag = reader.ReadBit() != array.Length;
            bool result;
            if (flag)
            {
                result = false;
            }
            else
            {
                for (int j = 0; j < array.Length; j++)
                {
                    byte b;
                    reader.ReadBits(j, out b);
                    bool flag2 = b != array[j];
                    if (flag2)
                    {
                        return false;
                    }
                }
                reader.Align();
                // The test passes only if ReadBit reports 0 once Align has run.
                bool flag3 = reader.ReadBit() != 0;
                result = !flag3;
            }
            return result;
        }
    }
}
