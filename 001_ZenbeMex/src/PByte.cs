/// <summary>
/// Static helpers that walk the attributes of the current element through the reader's I() loop and
/// fill a point, size, rectangle or property bag; any attribute name not matched raises an
/// UnexpectedContent warning with the DrawingML source instead of failing.
/// </summary>
internal static class DrawingMLGeometryReader
{
    /// <summary>
    /// Coordinates that are not present stay 0, so an element with no matching attributes yields
    /// Point(0, 0); a repeated attribute overwrites the earlier value, so the last one wins.
    /// </summary>
    internal static System.Drawing.Point ReadPoint(KUb reader, rUb context)
    {
        int x = 0;
        int y = 0;
        while (((TUb)reader).I())
        {
            string name = reader.s();

            if (name == YFP.O(-745846577))
            {
                x = YJ.F(reader.t3(context));
            }
            else if (name == YFP.O(-745835818))
            {
                y = YJ.F(reader.t3(context));
            }
            else
            {
                // The unknown attribute is only reported and the loop goes on, so reading never
                // stops on unexpected content.
                reader.M(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(YFP.O(-746060129), (object)reader.s()));
            }
        }

        return new System.Drawing.Point(x, y);
    }

    /// <summary>
    /// Follows the same pattern as ReadPoint, with a missing width or height defaulting to 0.
    /// </summary>
    internal static System.Drawing.Size ReadSize(KUb reader, rUb context)
    {
        int width = 0;
        int height = 0;
        while (((TUb)reader).I())
        {
            string name = reader.s();

            if (name == YFP.O(-745954555))
            {
                width = YJ.F(reader.t3(context));
            }
            else if (name == YFP.O(-745954546))
            {
                height = YJ.F(reader.t3(context));
            }
            else
            {
                reader.M(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(YFP.O(-746060129), (object)reader.s()));
            }
        }

        return new System.Drawing.Size(width, height);
    }

    /// <summary>
    /// Takes a qUO reader and reads each edge through KUb.D on r() and n(), rather than through t3
    /// with a context as the other readers do.
    /// </summary>
    internal static System.Drawing.Rectangle ReadRectangle(qUO reader)
    {
        string name;
        int left = 0;
        int top = 0;
        int right = 0;
        int bottom = 0;
        while (((TUb)reader).I())
        {
            name = reader.s();

            if (name == YFP.O(-745837258))
            {
                left = KUb.D(((TUb)reader).r(), reader.n());
            }
            else if (name == YFP.O(-745835786))
            {
                top = KUb.D(((TUb)reader).r(), reader.n());
            }
            else if (name == YFP.O(-745837306))
            {
                right = KUb.D(((TUb)reader).r(), reader.n());
            }
            else if (name == YFP.O(-745852446))
            {
                bottom = KUb.D(((TUb)reader).r(), reader.n());
            }
            else
            {
                reader.M(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(YFP.O(-746060129), (object)reader.s()));
            }
        }

        // FromLTRB derives width as right minus left and height as bottom minus top, so left 10
        // and right 40 give width 30; edges that are missing stay 0, so an element with only right
        // 40 gives a rectangle at x 0 with width 40.
        return System.Drawing.Rectangle.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Maps each recognised attribute name to a fixed numeric key and stores the value from TUbiFX
    /// under that key in properties, then scans the element's content.
    /// </summary>
    internal static void ReadProperties(KUb reader, mUy properties)
    {
        string name;
        int key;
        while (((TUb)reader).I())
        {
            name = reader.s();

            if (name == YFP.O(-746350078))
            {
                key = 126;
            }
            else if (name == YFP.O(-746349576))
            {
                key = 4140;
            }
            else if (name == YFP.O(-746349615))
            {
                key = 120;
            }
            else if (name == YFP.O(-746349618))
            {
                key = 4142;
            }
            else if (name == YFP.O(-746349640))
            {
                key = 828;
            }
            else if (name == YFP.O(-746349680))
            {
                key = 123;
            }
            else if (name == YFP.O(-746349686))
            {
                key = 124;
            }
            else if (name == YFP.O(-746349723))
            {
                key = 127;
            }
            else if (name == YFP.O(-746349691))
            {
                key = 121;
            }
            else if (name == YFP.O(-746349731))
            {
                key = 4141;
            }
            else if (name == YFP.O(-746349719))
            {
                key = 119;
            }
            else if (name == YFP.O(-746349748))
            {
                key = 122;
            }
            else if (name == YFP.O(-745837186))
            {
                // This name is recognised but skipped, so it is neither stored nor warned about.
                continue;
            }
            else
            {
                reader.M(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(YFP.O(-746060129), (object)reader.s()));
                // The continue bypasses the store at the end of the loop, so an unknown attribute
                // adds nothing to properties.
                continue;
            }

            // This line is reached only when one of the branches above has assigned key.
            properties.m(key, (object)reader.TUbiFX());
        }

        // The element name is read after K() and passed to t, which drives the loop; on each pass,
        // any node whose name differs from the one compared here is handed to TUbiFb.
        reader.K();
        string elementName = reader.s();
        while (reader.t(elementName))
        {
            if (!(reader.s() == YFP.O(-746349773)))
            {
                reader.TUbiFb();
            }
        }
    }
}

/// <summary>
/// A password handler built on QUL that derives keys with MD5 and applies LUL in twenty chained
/// passes, each keyed with the key XORed by the pass number.
/// </summary>
internal class Rc4PasswordEncryptionHandler : QUL
{
    internal Rc4PasswordEncryptionHandler(yUL d, DUp v, string c) : base(d, v, c)
    {
    }

    /// <summary>
    /// Hashes the input with MD5 and then rehashes the digest 50 more times, 51 hashes in all,
    /// before truncating it to this.K().s() bytes to form the key.
    /// </summary>
    protected override byte[] QULiFv(byte[] d)
    {
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            int round;
            byte[] hash = md5.ComputeHash(d);
            int iteration;
            for (iteration = 0; iteration < 50; iteration++)
            {
                hash = md5.ComputeHash(hash);
            }

            byte[] result;
            // Take stops at the digest's 16 bytes, so a requested length above 16 still yields a
            // 16-byte key.
            byte[] key = System.Linq.Enumerable.ToArray<byte>(System.Linq.Enumerable.Take<byte>((System.Collections.Generic.IEnumerable<byte>)hash, this.K().s()));
            result = this.K().Q();
            // The rounds run from 19 down to 0, the reverse of the order used in fULiFp; round 0
            // leaves the key unchanged because x ^ 0 is x.
            for (round = 19; round >= 0; round--)
            {
                LUL cipher = new LUL(this.XorBytes(key, (byte)round));
                result = cipher.n(result);
            }

            return result;
        }
    }

    /// <summary>
    /// Returns true when the bytes produced by the chained passes match the leading bytes of
    /// this.K().a().
    /// </summary>
    protected override bool fULiFp(byte[] d)
    {
        byte round;
        System.Security.Cryptography.MD5 md5;
        byte[] result, key;
        // The MD5 input is fUL.dkr followed by the bytes from Y().
        byte[] hashInput = System.Linq.Enumerable.ToArray<byte>(System.Linq.Enumerable.Concat<byte>((System.Collections.Generic.IEnumerable<byte>)fUL.dkr, (System.Collections.Generic.IEnumerable<byte>)this.Y()));
        md5 = System.Security.Cryptography.MD5.Create();
        try
        {
            byte[] hash = md5.ComputeHash(hashInput);
            key = QULiFc(d);
            // Pass 0 uses the key unchanged and rounds 1 to 19 use it XORed with the round number,
            // giving 20 passes that mirror QULiFv's order of 19 down to 0.
            LUL firstCipher = new LUL(key);
            result = firstCipher.n(hash);
            for (round = 1; round <= 19; round++)
            {
                LUL cipher = new LUL(this.XorBytes(key, round));
                result = cipher.n(result);
            }

            // SequenceEqual also requires equal lengths, so the match fails unless result has
            // exactly as many bytes as are taken from a(), which is at most 16.
            return System.Linq.Enumerable.SequenceEqual<byte>((System.Collections.Generic.IEnumerable<byte>)result, System.Linq.Enumerable.Take<byte>((System.Collections.Generic.IEnumerable<byte>)this.K().a(), 16));
        }
        finally
        {
            if (md5 != null) ((System.IDisposable)md5).Dispose();
        }
    }

    protected override byte[] QULiFn(byte[] d)
    {
        // Starts from the base class key truncated to K().s() bytes, then rehashes it 50 times,
        // truncating each digest to that length, so each hash sees only the shortened previous
        // key; a length of 5, for example, feeds 5 bytes into each of the 50 hashes.
        byte[] key = System.Linq.Enumerable.ToArray<byte>(System.Linq.Enumerable.Take<byte>((System.Collections.Generic.IEnumerable<byte>)base.QULiFn(d), this.K().s()));
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            for (int iteration = 0; iteration < 50; iteration++)
            {
                key = System.Linq.Enumerable.ToArray<byte>(System.Linq.Enumerable.Take<byte>((System.Collections.Generic.IEnumerable<byte>)md5.ComputeHash(key), this.K().s()));
            }

            return key;
        }
    }

    /// <summary>
    /// Returns a new array and leaves data untouched; Convert.ToByte cannot overflow here because
    /// two bytes XORed stay within 0 to 255.
    /// </summary>
    private byte[] XorBytes(byte[] data, byte value)
    {
        byte[] result = new byte[data.Length];
        for (int index = 0; index < data.Length; index++)
        {
            result[index] = System.Convert.ToByte(data[index] ^ value);
        }

        return result;
    }
}

internal sealed class OctalConverter
{
    public OctalConverter()
    {
    }

    /// <summary>
    /// Reads the decimal digits of value as octal digits and returns the number they form, so 17
    /// gives 7 + 1*8 = 15 and 0 gives 0; a negative value gives the negated result, because C#
    /// division and remainder keep the sign.
    /// </summary>
    internal static int DecimalDigitsToOctal(int value)
    {
        int remaining;
        int result = 0;
        int position, sourceBase;
        int targetBase = 8;
        sourceBase = 10;
        position = 1;
        remaining = value;
        while (remaining != 0)
        {
            int quotient = remaining / sourceBase;
            int digit = remaining % sourceBase;
            // position - 1 is the digit's place, starting at 0 for the units digit; the power is
            // computed as a double and then cast back to int.
            result += digit * (int)System.Math.Pow((double)targetBase, position - 1d);
            remaining = quotient;
            position++;
        }

        return result;
    }
}
