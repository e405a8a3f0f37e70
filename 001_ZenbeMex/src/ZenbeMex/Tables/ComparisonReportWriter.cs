/*
 * Three unrelated helpers sit here: one reads pairs of integers from a reader supplied by a
 * context and hands each pair to that context; one chooses between a current layout candidate and
 * optional earlier and later ones by comparing space ratios; and one decrypts byte data using AES.
 * The decryptor looks up a filter name in a dictionary from K() to pick the decryption method. For
 * the AES method it takes a 16-byte IV from the front of the data and trims trailing padding after
 * CBC decryption.
 */
using ZenbeMex;
using ZenbeMex.Tables;

namespace ZenbeMex.Tables
{
    internal static class CoordinateListReader
    {
        /// <summary>
        /// Returns before calling e or oUCiFC if the context supplies no reader, so those two calls
        /// only ever happen as a pair around the loop.
        /// </summary>
        internal static void Read(oUC context)
        {
            KUb reader = context.oUCiFD(context.y().p());
            if (reader == null)
            {
                return;
            }
            context.FK().e(LUF.Points);
            while (reader.t(YFP.O(-746380871)))
            {
                // Only elements matching this value produce a pair; both attributes are parsed by
                // IUb.g and passed to X in the order first, second.
                if (reader.s() == YFP.O(-746380855))
                {
                    int first = IUb.g(reader.O(YFP.O(-746380527), YFP.O(-745829799)));
                    int second = IUb.g(reader.O(YFP.O(-746381163), YFP.O(-745829799)));
                    context.X(first, second);
                }
                else
                {
                    // Any other element goes to TUbiFb, so the loop keeps moving through the
                    // reader.
                    reader.TUbiFb();
                }
            }
            context.oUCiFC();
        }
    }

    internal static class LayoutCandidateSelector
    {
        /// <summary>
        /// With both neighbours null the current candidate is returned unchanged; with one null the
        /// matching one-sided helper decides.
        /// </summary>
        internal static XUq Select(rUq layout, oUi settings, XUq current, XUq earlier, XUq later, int limit)
        {
            if (earlier == null && later == null)
            {
                return current;
            }
            if (earlier == null)
            {
                return SelectAgainstLater(layout, settings, current, later);
            }
            if (later == null)
            {
                return SelectAgainstEarlier(layout, settings, current, earlier, limit);
            }
            // An excess above 1 means the earlier candidate overshoots the available space by more
            // than limit, so it is ruled out and only later is weighed. For example, available
            // 100, used 125 and limit 20 give 25/20 = 1.25.
            double excess = GetExcessRatio(layout, settings, earlier, limit);
            if (excess > 1d)
            {
                return SelectAgainstLater(layout, settings, current, later);
            }
            double laterRatio = GetRemainingRatio(layout, settings, later);
            double currentRatio = GetRemainingRatio(layout, settings, current);
            // When earlier.n() is true, later wins outright if its remaining ratio is below 0.975.
            if (earlier.n() && laterRatio < 0.975)
            {
                return later;
            }
            if (!earlier.n())
            {
                // If earlier.n() is false, earlier is kept unless its excess is larger than
                // later's remaining ratio; equal values keep earlier.
                if (!(excess > laterRatio))
                {
                    return earlier;
                }
                return later;
            }
            // The final tie-break keeps earlier unless current's remaining ratio is strictly
            // smaller than earlier's excess.
            if (!(currentRatio < excess))
            {
                return earlier;
            }
            return current;
        }

        private static XUq SelectAgainstEarlier(rUq layout, oUi settings, XUq current, XUq earlier, int limit)
        {
            double currentRatio = GetRemainingRatio(layout, settings, current);
            double excess = GetExcessRatio(layout, settings, earlier, limit);
            // An earlier candidate whose overshoot exceeds limit is never chosen here.
            if (excess > 1d)
            {
                return current;
            }
            // If n() is false for current but true for earlier, current is kept only while its
            // remaining ratio is at most 0.98.
            if (!current.n() && earlier.n())
            {
                if (!(currentRatio <= 0.98))
                {
                    return earlier;
                }
                return current;
            }
            if (current.n() && !earlier.n())
            {
                return earlier;
            }
            if (!(currentRatio < excess))
            {
                return earlier;
            }
            return current;
        }

        /// <summary>
        /// Later replaces current only when later's remaining ratio is below 0.975. For example,
        /// available 100, used 90 and total 400 give 10/400 = 0.025, so later is returned.
        /// </summary>
        private static XUq SelectAgainstLater(rUq layout, oUi settings, XUq current, XUq later)
        {
            if (!(GetRemainingRatio(layout, settings, later) < 0.975))
            {
                return current;
            }
            return later;
        }

        private static double GetRemainingRatio(rUq layout, oUi settings, XUq candidate)
        {
            int available = layout.GUZiFz();
            int used = TUq.n(layout, candidate, settings);
            int total = TUq.e(layout.V3(), candidate.t().b());
            // The result is negative when used exceeds available, and infinite or NaN if total is
            // zero.
            return (double)(available - used) / (double)total;
        }

        private static double GetExcessRatio(rUq layout, oUi settings, XUq candidate, int limit)
        {
            int available = layout.GUZiFz();
            // This is the overshoot as a fraction of limit, negative when the candidate fits;
            // limit 0 gives an infinite or NaN result.
            return (double)(TUq.n(layout, candidate, settings) - available) / (double)limit;
        }
    }

    internal class AesCryptFilterHandler : aUL
    {
        internal AesCryptFilterHandler(yUL owner, DUp source, string name) : base(owner, source, name)
        {
        }

        internal override byte[] fULiFF(byte[] data, long objectNumber, long generation)
        {
            // The filter name comes from K().T() for byte data and from K().K() for strings.
            return DecryptWithFilter(data, objectNumber, generation, this.K().T());
        }

        internal override byte[] fULiFj(string text, long objectNumber, long generation)
        {
            // The string is first turned into bytes by fUL.V, then goes through the same filter
            // dispatch as byte data.
            byte[] bytes = fUL.V(text);
            return DecryptWithFilter(bytes, objectNumber, generation, this.K().K());
        }

        protected static System.Security.Cryptography.Aes CreateAes(byte[] key, byte[] iv, System.Security.Cryptography.CipherMode mode, System.Security.Cryptography.PaddingMode padding)
        {
            System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create();
            aes.Mode = mode;
            aes.Padding = padding;
            aes.IV = iv;
            aes.Key = key;
            return aes;
        }

        protected override byte[] QULiFt(byte[] data)
        {
            byte[] result = base.QULiFt(data);
            // Four 0xFF bytes are appended to the base result only when K().P() is false.
            if (!this.K().P())
            {
                result = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(result, new byte[] { 255, 255, 255, 255 }));
            }
            return result;
        }

        protected virtual byte[] DecryptWithFilter(byte[] data, long objectNumber, long generation, string filterName)
        {
            // Data is returned unchanged when the name equals this value, before the dictionary is
            // checked.
            if (string.Equals(filterName, YFP.O(-745904068)))
            {
                return data;
            }
            // A name missing from the dictionary throws instead of passing the data through.
            if (!this.K().S().ContainsKey(filterName))
            {
                throw new System.InvalidOperationException(YFP.O(-745716799));
            }
            FUL method = this.K().S()[filterName];
            if (method == FUL.None)
            {
                return data;
            }
            if (method == FUL.V2)
            {
                return base.fULiFF(data, objectNumber, generation);
            }
            // Every method other than None and V2 reaches the AES path.
            return DecryptAes(data, objectNumber, generation);
        }

        protected virtual byte[] DecryptAes(byte[] data, long objectNumber, long generation)
        {
            // Data too short to hold the 16-byte IV yields an empty array.
            if (data.Length < 16)
            {
                return System.Array.Empty<byte>();
            }
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                byte[] iv = new byte[16];
                // The key is derived from the object and generation numbers, with true passed as
                // the third argument to QULiFB.
                byte[] key = QULiFB(objectNumber, generation, true);
                // Reading the IV advances the stream, so only the bytes after it are decrypted.
                stream.Read(iv, 0, 16);
                // PaddingMode.None leaves the padding in place for RemovePadding to strip.
                return RemovePadding(this.DecryptStream(stream, key, iv, System.Security.Cryptography.CipherMode.CBC, System.Security.Cryptography.PaddingMode.None));
            }
        }

        protected byte[] DecryptBytes(byte[] data, byte[] key, byte[] iv, System.Security.Cryptography.CipherMode mode, System.Security.Cryptography.PaddingMode padding)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                return this.DecryptStream(stream, key, iv, mode, padding);
            }
        }

        protected byte[] DecryptStream(System.IO.Stream input, byte[] key, byte[] iv, System.Security.Cryptography.CipherMode mode, System.Security.Cryptography.PaddingMode padding)
        {
            using (System.Security.Cryptography.Aes aes = CreateAes(key, iv, mode, padding))
            {
                using (System.Security.Cryptography.ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(input, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
                    {
                        // The buffer is sized to the bytes left after the current position, which
                        // is the data after the IV on the AES path.
                        byte[] result = new byte[input.Length - input.Position];
                        cryptoStream.Read(result, 0, result.Length);
                        return result;
                    }
                }
            }
        }

        private static byte[] RemovePadding(byte[] data)
        {
            if (data.Length == 0)
            {
                return data;
            }
            byte padLength = data[data.Length - 1];
            // The last byte is read as the pad length; values of 0 through 16 drop that many
            // bytes, and larger values leave the data untouched.
            if (padLength <= 16)
            {
                return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(data, data.Length - padLength));
            }
            return data;
        }
    }
}
