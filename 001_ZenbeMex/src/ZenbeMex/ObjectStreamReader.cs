/*
 * Reads encoded objects one at a time from a stream or byte array and wraps each one in an
 * OptionalBorderPair. ReadNext peeks one byte to detect the end of the stream and then restores
 * that byte so the sequence reader sees it. ReadAllFromStream repeats ReadNext until it returns
 * null. Any failure other than AppException comes out as an AppException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZenbeMex
{
    internal sealed class ObjectStreamReader
    {
        public ObjectStreamReader()
        {
        }

        private OptionalBorderPair ReadObject(Stream ax)
        {
            // The reader is given the largest int as its limit, and it is disposed in the finally
            // block even if parsing throws.
            DerSequenceReader seq = new DerSequenceReader(ax, int.MaxValue, true);
            try
            {
                return new OptionalBorderPair(esu.bdku(seq.fbyx()));
            }
            finally
            {
                seq.Dispose();
            }
        }

        public OptionalBorderPair ReadFromBytes(byte[] b)
        {
            return ReadNext(new MemoryStream(b, false));
        }

        public IList<OptionalBorderPair> ReadAllFromBytes(byte[] b)
        {
            return ReadAllFromStream(new MemoryStream(b, false));
        }

        public OptionalBorderPair ReadNext(Stream x)
        {
            if (x == null)
                throw new ArgumentNullException(StringTable2.Lookup(-2077836109));
            if (!x.CanRead)
                throw new ArgumentException(StringTable2.Lookup(-2077836185), StringTable2.Lookup(-2077836120));

            if (m_lastStream == null)
                m_lastStream = x;
            else if (m_lastStream != x)
                m_lastStream = x;

            try
            {
                // A result of -1 means the stream is exhausted, so null marks the end for
                // ReadAllFromStream. For example, an empty array gives an empty list.
                int rd = x.ReadByte();
                if (rd < 0)
                    return null;
                // A seekable stream steps back over the peeked byte. A non-seekable stream is
                // wrapped in a PushbackStream that is handed that byte.
                if (x.CanSeek)
                {
                    x.Seek(-1, SeekOrigin.Current);
                }
                else
                {
                    PushbackStream pbs = new PushbackStream(x);
                    pbs.bjtt(rd);
                    x = pbs;
                }

                return ReadObject(x);
            }
            catch (AppException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new AppException(e.ToString());
            }
        }

        public IList<OptionalBorderPair> ReadAllFromStream(Stream x)
        {
            var result = new List<OptionalBorderPair>();

            OptionalBorderPair obj;
            // An empty or already-consumed stream yields an empty list, not null.
            while ((obj = ReadNext(x)) != null)
                result.Add(obj);

            return result;
        }

        private Stream m_lastStream;
    }
}
