/*
 * Maps each ItemCode to the UTF-8 bytes of a resource string and matches byte sequences read from
 * a stream against them. The constructor fills the map from a fixed table. The extraction entry
 * point only accepts a StreamTokenParser, which it asks to read a token with this object passed
 * in. MatchSignature answers prefix questions for partial input, FindFormat resolves a complete
 * sequence to its code, and CreateHeader wraps the result in an ExtendedRecord.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class FormatSignatures : ExtractorBase
{
    /// <summary>
    /// Each row pairs an ItemCode numeric value with a resource-string key. Rows need not be in
    /// code order, but each code may appear only once.
    /// </summary>
    private static readonly int[,] SignatureKeys =
    {
        { 1, -923459154 },
        { 2, -923459151 },
        { 12, -923459198 },
        { 14, -923459175 },
        { 60, -923459212 },
        { 81, -923459254 },
        { 94, -923459294 },
        { 95, -923459268 },
        { 100, -923459320 },
        { 99, -923459301 },
        { 98, -923458834 },
        { 97, -923458829 },
        { 96, -923458879 },
        { 93, -923458863 },
        { 92, -923458911 },
        { 91, -923458881 },
        { 90, -923458944 },
        { 89, -923458925 },
        { 88, -923458969 },
        { 87, -923458959 },
        { 86, -923459008 },
        { 85, -923458977 },
        { 84, -923459038 },
        { 83, -923459020 },
        { 82, -923459067 },
        { 80, -923459061 },
        { 79, -923459048 },
        { 78, -923458569 },
        { 77, -923458567 },
        { 76, -923458616 },
        { 75, -923458649 },
        { 74, -923458639 },
        { 73, -923458676 },
        { 72, -923458670 },
        { 71, -923458705 },
        { 70, -923458689 },
        { 69, -923458741 },
        { 68, -923458725 },
        { 67, -923458775 },
        { 66, -923458809 },
        { 65, -923458808 },
        { 64, -923458329 },
        { 63, -923458315 },
        { 62, -923458311 },
        { 61, -923458347 },
        { 59, -923458397 },
        { 58, -923458380 },
        { 57, -923458419 },
        { 56, -923458407 },
        { 55, -923458452 },
        { 54, -923458438 },
        { 53, -923458483 },
        { 52, -923458480 },
        { 51, -923458528 },
        { 50, -923458498 },
        { 48, -923458560 },
        { 47, -923458543 },
        { 46, -923458074 },
        { 45, -923458058 },
        { 44, -923458056 },
        { 43, -923458089 },
        { 42, -923458085 },
        { 41, -923458131 },
        { 40, -923458128 },
        { 39, -923458175 },
        { 38, -923458145 },
        { 37, -923458195 },
        { 36, -923458181 },
        { 35, -923458231 },
        { 34, -923458265 },
        { 33, -923458251 },
        { 32, -923458301 },
        { 31, -923458287 },
        { 30, -923457821 },
        { 29, -923457803 },
        { 28, -923457849 },
        { 27, -923457837 },
        { 26, -923457886 },
        { 25, -923457869 },
        { 24, -923457915 },
        { 23, -923457910 },
        { 22, -923457894 },
        { 21, -923457939 },
        { 20, -923457923 },
        { 19, -923457984 },
        { 18, -923457967 },
        { 17, -923458013 },
        { 16, -923457994 },
        { 15, -923457992 },
        { 13, -923458037 },
        { 11, -923457553 },
        { 10, -923457540 },
        { 9, -923457586 },
        { 8, -923457571 },
        { 7, -923457618 },
        { 6, -923457616 },
        { 5, -923313120 },
        { 4, -923457663 },
        { 3, -923457643 },
    };

    private readonly Dictionary<ItemCode, byte[]> signatures = new Dictionary<ItemCode, byte[]>();

    public FormatSignatures()
    {
        // Dictionary.Add throws ArgumentException if a code repeats, so a duplicate row makes
        // construction fail.
        for (var i = 0; i < SignatureKeys.GetLength(0); i++)
        {
            this.signatures.Add((ItemCode)SignatureKeys[i, 0], Encoding.UTF8.GetBytes(ResourceStrings2.GetString(SignatureKeys[i, 1])));
        }
    }
    /// <summary>
    /// Any input other than a StreamTokenParser yields false with b set to null. Otherwise the
    /// result and b come from ReadToken.
    /// </summary>
    public override bool __n30739c64ffaf20fea1bebacd(IHasFlag a, out DataChunk3 b)
    {
        StreamTokenParser c = a as StreamTokenParser;
        if (c == null)
        {
            b = null;
            return false;
        }
        if (c.ReadToken(this, out b))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true if a is a prefix of at least one signature. b becomes true if one of those
    /// matches is also the full signature. For example, input {1,2} against signatures {1,2,3} and
    /// {1,2} gives true and true, while against {1,2,3} alone it gives true and false. Empty input
    /// is a prefix of every signature.
    /// </summary>
    internal bool MatchSignature(byte[] a, out bool b)
    {
        var q = false;
        b = false;
        foreach (var k in this.signatures)
        {
            // A signature shorter than the input cannot have it as a prefix.
            if (a.Length > k.Value.Length)
            {
                continue;
            }
            var flag = true;
            for (var j = 0; j < a.Length; j++)
            {
                if (a[j] != k.Value[j])
                {
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                // Once an exact-length match is seen, b stays true for the rest of the scan.
                if (!b)
                {
                    b = (a.Length == k.Value.Length);
                }
                q = true;
            }
        }
        return q;
    }
    /// <summary>
    /// Requires equal length and identical bytes. It returns the first such key met while
    /// enumerating the dictionary, or (ItemCode)0, which no table row uses, when nothing matches.
    /// </summary>
    internal ItemCode FindFormat(byte[] a)
    {
        foreach (var j in signatures)
        {
            if (a.Length != j.Value.Length)
            {
                continue;
            }
            var flag = true;
            int i;
            for (i = 0; i < a.Length; i++)
            {
                if (a[i] != j.Value[i])
                {
                    flag = false;
                    break;;
                }
            }

            if (flag)
            {
                return j.Key;
            }
        }
        return 0;
    }
    /// <summary>
    /// Passes the position, the bytes and the code straight to ExtendedRecord in that order.
    /// </summary>
    internal DataChunk3 CreateHeader(long a, byte[] b, ItemCode c)
    {
        return new ExtendedRecord(a, b, c);
    }
}
