/*
 * Maps text keys loaded through ResourceStrings to CharacterCode values, and bundles a few stream
 * helpers that share none of that state. The static constructor fills the table once before first
 * use; GetTypeCode lowers the caller's text with the invariant culture and falls back to
 * CharacterCode.Unknown. ReadAllBytes and CopyToBuffer rewind a stream to position zero and drain
 * it in 16,384-byte chunks, CreateFromStream wraps ReadAllBytes' result in a PassThroughStream,
 * and CloseAll and CloseQuietly close StreamWrapper objects while discarding any exception.
 * IsBlank passes straight through to string.IsNullOrEmpty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Type code table help class.
/// </summary>
internal static class TypeCodeRegistry
{
    /// <summary>
    /// Lookup table filled only by the static constructor and read only by GetTypeCode. It uses the
    /// default ordinal string comparer, so keys match exactly; because GetTypeCode always lowers
    /// its argument first, a key holding any upper-case letter can never be found.
    /// </summary>
    private static readonly Dictionary<string, CharacterCode> _codesByExtension;

    /// <summary>
    /// Runs once, before the first access to any member of the class, and builds the whole table in
    /// a local before publishing it to the field. If any Add throws, for example on a repeated key,
    /// the runtime wraps the failure in a TypeInitializationException and every later use of the
    /// class, including the stream helpers, fails the same way.
    /// </summary>
    static TypeCodeRegistry()
    {
        // Several keys may share one CharacterCode (Code159, Code183, Code206 and Code207 each
        // appear twice below), but every key must be distinct: Dictionary.Add throws
        // ArgumentException on a key already present, unlike the indexer, which would overwrite
        // it.
        Dictionary<string, CharacterCode> value = new Dictionary<string, CharacterCode>();
        // Each key comes from ResourceStrings.GetString during type initialisation, so the table's
        // contents depend on what that call returns for each numeric id; a returned key must be
        // lower case, to match the invariant lowering in GetTypeCode, and not null, since
        // Dictionary.Add rejects a null key with ArgumentNullException.
        value.Add(ResourceStrings.GetString(
            844102124), CharacterCode.Code0);
        value.Add(ResourceStrings.GetString(
            844102038), CharacterCode.Code1);
        value.Add(ResourceStrings.GetString(
            844102043), CharacterCode.Code2);
        // Entries are not in CharacterCode order (Code176 sits between Code2 and Code3); the order
        // of Add calls has no effect on lookups, so a new entry can go anywhere as long as its key
        // is new.
        value.Add(ResourceStrings.GetString(
            844102028), CharacterCode.Code176);
        value.Add(ResourceStrings.GetString(
            844102070), CharacterCode.Code3);
        value.Add(ResourceStrings.GetString(
            844102072), CharacterCode.Code4);
        value.Add(ResourceStrings.GetString(
            844102061), CharacterCode.Code5);
        value.Add(ResourceStrings.GetString(
            844101718), CharacterCode.Code6);
        value.Add(ResourceStrings.GetString(
            844101720), CharacterCode.Code7);
        value.Add(ResourceStrings.GetString(
            844101698), CharacterCode.Code8);
        value.Add(ResourceStrings.GetString(
            844101748), CharacterCode.Code10);
        value.Add(ResourceStrings.GetString(
            844101758), CharacterCode.Code66);
        value.Add(ResourceStrings.GetString(
            844101731), CharacterCode.Code67);
        value.Add(ResourceStrings.GetString(
            844101652), CharacterCode.Code29);
        value.Add(ResourceStrings.GetString(
            844101657), CharacterCode.Code111);
        value.Add(ResourceStrings.GetString(
            844101632), CharacterCode.Code112);
        value.Add(ResourceStrings.GetString(
            844101643), CharacterCode.Code118);
        value.Add(ResourceStrings.GetString(
            844101693), CharacterCode.Code119);
        value.Add(ResourceStrings.GetString(
            844101668), CharacterCode.Code120);
        value.Add(ResourceStrings.GetString(
            844101678), CharacterCode.Code121);
        value.Add(ResourceStrings.GetString(
            844101840), CharacterCode.Code122);
        value.Add(ResourceStrings.GetString(
            844101848), CharacterCode.Code123);
        value.Add(ResourceStrings.GetString(
            844101827), CharacterCode.Code127);
        value.Add(ResourceStrings.GetString(
            844101877), CharacterCode.Code124);
        value.Add(ResourceStrings.GetString(
            844101881), CharacterCode.Code125);
        value.Add(ResourceStrings.GetString(
            844101859), CharacterCode.Code126);
        value.Add(ResourceStrings.GetString(
            844101781), CharacterCode.Code128);
        value.Add(ResourceStrings.GetString(
            844101790), CharacterCode.Code129);
        value.Add(ResourceStrings.GetString(
            844101760), CharacterCode.Code130);
        value.Add(ResourceStrings.GetString(
            844101815), CharacterCode.Code131);
        value.Add(ResourceStrings.GetString(
            844101823), CharacterCode.Code132);
        value.Add(ResourceStrings.GetString(
            844101792), CharacterCode.Code133);
        value.Add(ResourceStrings.GetString(
            844101803), CharacterCode.Code134);
        value.Add(ResourceStrings.GetString(
            844103516), CharacterCode.Code135);
        value.Add(ResourceStrings.GetString(
            844103489), CharacterCode.Code136);
        value.Add(ResourceStrings.GetString(
            844103498), CharacterCode.Code137);
        value.Add(ResourceStrings.GetString(
            844103548), CharacterCode.Code138);
        value.Add(ResourceStrings.GetString(
            844103524), CharacterCode.Code139);
        value.Add(ResourceStrings.GetString(
            844103529), CharacterCode.Code141);
        value.Add(ResourceStrings.GetString(
            844103440), CharacterCode.Code140);
        value.Add(ResourceStrings.GetString(
            844103451), CharacterCode.Code142);
        value.Add(ResourceStrings.GetString(
            844103426), CharacterCode.Code143);
        value.Add(ResourceStrings.GetString(
            844103476), CharacterCode.Code144);
        value.Add(ResourceStrings.GetString(
            844103487), CharacterCode.Code145);
        value.Add(ResourceStrings.GetString(
            844103470), CharacterCode.Code146);
        value.Add(ResourceStrings.GetString(
            844103633), CharacterCode.Code147);
        value.Add(ResourceStrings.GetString(
            844103640), CharacterCode.Code148);
        value.Add(ResourceStrings.GetString(
            844103618), CharacterCode.Code149);
        value.Add(ResourceStrings.GetString(
            844103671), CharacterCode.Code150);
        value.Add(ResourceStrings.GetString(
            844103675), CharacterCode.Code151);
        value.Add(ResourceStrings.GetString(
            844103661), CharacterCode.Code152);
        value.Add(ResourceStrings.GetString(
            844103568), CharacterCode.Code153);
        value.Add(ResourceStrings.GetString(
            844103579), CharacterCode.Code154);
        value.Add(ResourceStrings.GetString(
            844103565), CharacterCode.Code155);
        value.Add(ResourceStrings.GetString(
            844103607), CharacterCode.Code156);
        value.Add(ResourceStrings.GetString(
            844103609), CharacterCode.Code157);
        value.Add(ResourceStrings.GetString(
            844103586), CharacterCode.Code11);
        value.Add(ResourceStrings.GetString(
            844103252), CharacterCode.Code12);
        value.Add(ResourceStrings.GetString(
            844103257), CharacterCode.Code13);
        value.Add(ResourceStrings.GetString(
            844103234), CharacterCode.Code14);
        value.Add(ResourceStrings.GetString(
            844103287), CharacterCode.Code15);
        value.Add(ResourceStrings.GetString(
            844103289), CharacterCode.Code16);
        value.Add(ResourceStrings.GetString(
            844103279), CharacterCode.Code9);
        value.Add(ResourceStrings.GetString(
            844103185), CharacterCode.Code164);
        value.Add(ResourceStrings.GetString(
            844103194), CharacterCode.Code69);
        value.Add(ResourceStrings.GetString(
            844103180), CharacterCode.Code86);
        value.Add(ResourceStrings.GetString(
            844103217), CharacterCode.Code87);
        value.Add(ResourceStrings.GetString(
            844103226), CharacterCode.Code117);
        value.Add(ResourceStrings.GetString(
            844103212), CharacterCode.Code107);
        value.Add(ResourceStrings.GetString(
            844103382), CharacterCode.Code160);
        value.Add(ResourceStrings.GetString(
            844103387), CharacterCode.Code165);
        value.Add(ResourceStrings.GetString(
            844103373), CharacterCode.Code170);
        value.Add(ResourceStrings.GetString(
            844103411), CharacterCode.Code17);
        value.Add(ResourceStrings.GetString(
            844103397), CharacterCode.Code18);
        value.Add(ResourceStrings.GetString(
            844103407), CharacterCode.Code19);
        value.Add(ResourceStrings.GetString(
            844103312), CharacterCode.Code20);
        value.Add(ResourceStrings.GetString(
            844103301), CharacterCode.Code21);
        value.Add(ResourceStrings.GetString(
            844103311), CharacterCode.Code22);
        value.Add(ResourceStrings.GetString(
            844103344), CharacterCode.Code65);
        value.Add(ResourceStrings.GetString(
            844103354), CharacterCode.Code115);
        value.Add(ResourceStrings.GetString(
            844103340), CharacterCode.Code82);
        value.Add(ResourceStrings.GetString(
            844102993), CharacterCode.Code83);
        value.Add(ResourceStrings.GetString(
            844103002), CharacterCode.Code84);
        value.Add(ResourceStrings.GetString(
            844102991), CharacterCode.Code85);
        value.Add(ResourceStrings.GetString(
            844103024), CharacterCode.Code23);
        value.Add(ResourceStrings.GetString(
            844103034), CharacterCode.Code70);
        value.Add(ResourceStrings.GetString(
            844103020), CharacterCode.Code95);
        value.Add(ResourceStrings.GetString(
            844102935), CharacterCode.Code96);
        value.Add(ResourceStrings.GetString(
            844102937), CharacterCode.Code106);
        value.Add(ResourceStrings.GetString(
            844102915), CharacterCode.Code24);
        value.Add(ResourceStrings.GetString(
            844102965), CharacterCode.Code25);
        value.Add(ResourceStrings.GetString(
            844102975), CharacterCode.Code26);
        value.Add(ResourceStrings.GetString(
            844102945), CharacterCode.Code27);
        value.Add(ResourceStrings.GetString(
            844102954), CharacterCode.Code28);
        value.Add(ResourceStrings.GetString(
            844103134), CharacterCode.Code163);
        value.Add(ResourceStrings.GetString(
            844103107), CharacterCode.Code30);
        value.Add(ResourceStrings.GetString(
            844103157), CharacterCode.Code31);
        value.Add(ResourceStrings.GetString(
            844103166), CharacterCode.Code32);
        value.Add(ResourceStrings.GetString(
            844103136), CharacterCode.Code33);
        value.Add(ResourceStrings.GetString(
            844103061), CharacterCode.Code34);
        value.Add(ResourceStrings.GetString(
            844103071), CharacterCode.Code35);
        value.Add(ResourceStrings.GetString(
            844103041), CharacterCode.Code36);
        value.Add(ResourceStrings.GetString(
            844103051), CharacterCode.Code180);
        value.Add(ResourceStrings.GetString(
            844103100), CharacterCode.Code37);
        value.Add(ResourceStrings.GetString(
            844103078), CharacterCode.Code179);
        value.Add(ResourceStrings.GetString(
            844103080), CharacterCode.Code38);
        value.Add(ResourceStrings.GetString(
            844102738), CharacterCode.Code177);
        value.Add(ResourceStrings.GetString(
            844102725), CharacterCode.Code39);
        value.Add(ResourceStrings.GetString(
            844102735), CharacterCode.Code172);
        value.Add(ResourceStrings.GetString(
            844102769), CharacterCode.Code61);
        value.Add(ResourceStrings.GetString(
            844102778), CharacterCode.Code62);
        value.Add(ResourceStrings.GetString(
            844102764), CharacterCode.Code174);
        value.Add(ResourceStrings.GetString(
            844102678), CharacterCode.Code63);
        value.Add(ResourceStrings.GetString(
            844102680), CharacterCode.Code175);
        value.Add(ResourceStrings.GetString(
            844102658), CharacterCode.Code64);
        value.Add(ResourceStrings.GetString(
            844102708), CharacterCode.Code68);
        value.Add(ResourceStrings.GetString(
            844102713), CharacterCode.Code71);
        value.Add(ResourceStrings.GetString(
            844102691), CharacterCode.Code57);
        value.Add(ResourceStrings.GetString(
            844102869), CharacterCode.Code171);
        value.Add(ResourceStrings.GetString(
            844102878), CharacterCode.Code88);
        value.Add(ResourceStrings.GetString(
            844102848), CharacterCode.Code168);
        value.Add(ResourceStrings.GetString(
            844102901), CharacterCode.Code89);
        value.Add(ResourceStrings.GetString(
            844102911), CharacterCode.Code90);
        value.Add(ResourceStrings.GetString(
            844102881), CharacterCode.Code91);
        value.Add(ResourceStrings.GetString(
            844102891), CharacterCode.Code158);
        value.Add(ResourceStrings.GetString(
            844102813), CharacterCode.Code92);
        value.Add(ResourceStrings.GetString(
            844102791), CharacterCode.Code93);
        value.Add(ResourceStrings.GetString(
            844102793), CharacterCode.Code94);
        value.Add(ResourceStrings.GetString(
            844102835), CharacterCode.Code99);
        value.Add(ResourceStrings.GetString(
            844102821), CharacterCode.Code110);
        value.Add(ResourceStrings.GetString(
            844102831), CharacterCode.Code113);
        value.Add(ResourceStrings.GetString(
            844096337), CharacterCode.Code114);
        value.Add(ResourceStrings.GetString(
            844096347), CharacterCode.Code161);
        value.Add(ResourceStrings.GetString(
            844096333), CharacterCode.Code167);
        value.Add(ResourceStrings.GetString(
            844096375), CharacterCode.Code191);
        value.Add(ResourceStrings.GetString(
            844096376), CharacterCode.Code196);
        value.Add(ResourceStrings.GetString(
            844096365), CharacterCode.Code198);
        // First of two keys that map to CharacterCode.Code159; the second appears a few entries
        // further down, so both keys yield the same code from GetTypeCode.
        value.Add(ResourceStrings.GetString(
            844096278), CharacterCode.Code159);
        value.Add(ResourceStrings.GetString(
            844096281), CharacterCode.Code41);
        value.Add(ResourceStrings.GetString(
            844096259), CharacterCode.Code40);
        value.Add(ResourceStrings.GetString(
            844096309), CharacterCode.Code116);
        value.Add(ResourceStrings.GetString(
            844096319), CharacterCode.Code42);
        // Second key for Code159; giving either of the two entries a different value would make
        // the keys resolve differently.
        value.Add(ResourceStrings.GetString(
            844096289), CharacterCode.Code159);
        // This entry and the next both map to CharacterCode.Code183, giving two distinct keys one
        // result.
        value.Add(ResourceStrings.GetString(
            844096298), CharacterCode.Code183);
        value.Add(ResourceStrings.GetString(
            844096477), CharacterCode.Code183);
        value.Add(ResourceStrings.GetString(
            844096448), CharacterCode.Code184);
        value.Add(ResourceStrings.GetString(
            844096459), CharacterCode.Code185);
        value.Add(ResourceStrings.GetString(
            844096508), CharacterCode.Code186);
        value.Add(ResourceStrings.GetString(
            844096487), CharacterCode.Code203);
        value.Add(ResourceStrings.GetString(
            844096489), CharacterCode.Code204);
        value.Add(ResourceStrings.GetString(
            844096402), CharacterCode.Code187);
        value.Add(ResourceStrings.GetString(
            844096388), CharacterCode.Code188);
        value.Add(ResourceStrings.GetString(
            844096396), CharacterCode.Code189);
        value.Add(ResourceStrings.GetString(
            844096433), CharacterCode.Code195);
        value.Add(ResourceStrings.GetString(
            844096443), CharacterCode.Code197);
        value.Add(ResourceStrings.GetString(
            844096429), CharacterCode.Code199);
        value.Add(ResourceStrings.GetString(
            844096087), CharacterCode.Code200);
        value.Add(ResourceStrings.GetString(
            844096089), CharacterCode.Code202);
        value.Add(ResourceStrings.GetString(
            844096067), CharacterCode.Code192);
        value.Add(ResourceStrings.GetString(
            844096117), CharacterCode.Code193);
        value.Add(ResourceStrings.GetString(
            844096126), CharacterCode.Code194);
        // This entry and the one two below both map to Code206, while the entries between and
        // after them both map to Code207: four distinct keys, two codes.
        value.Add(ResourceStrings.GetString(
            844096109), CharacterCode.Code206);
        value.Add(ResourceStrings.GetString(
            844096023), CharacterCode.Code207);
        // Second key for Code206, followed by the second key for Code207.
        value.Add(ResourceStrings.GetString(
            844096024), CharacterCode.Code206);
        value.Add(ResourceStrings.GetString(
            844096049), CharacterCode.Code207);
        value.Add(ResourceStrings.GetString(
            844096212), CharacterCode.Code208);
        value.Add(ResourceStrings.GetString(
            844096242), CharacterCode.Code43);
        value.Add(ResourceStrings.GetString(
            844096228), CharacterCode.Code44);
        value.Add(ResourceStrings.GetString(
            844096238), CharacterCode.Code162);
        value.Add(ResourceStrings.GetString(
            844096144), CharacterCode.Code181);
        value.Add(ResourceStrings.GetString(
            844096154), CharacterCode.Code45);
        value.Add(ResourceStrings.GetString(
            844096140), CharacterCode.Code46);
        value.Add(ResourceStrings.GetString(
            844096182), CharacterCode.Code178);
        value.Add(ResourceStrings.GetString(
            844096187), CharacterCode.Code47);
        value.Add(ResourceStrings.GetString(
            844096172), CharacterCode.Code97);
        value.Add(ResourceStrings.GetString(
            844095830), CharacterCode.Code98);
        value.Add(ResourceStrings.GetString(
            844095832), CharacterCode.Code108);
        value.Add(ResourceStrings.GetString(
            844095810), CharacterCode.Code109);
        value.Add(ResourceStrings.GetString(
            844095862), CharacterCode.Code48);
        value.Add(ResourceStrings.GetString(
            844095864), CharacterCode.Code169);
        value.Add(ResourceStrings.GetString(
            844095842), CharacterCode.Code190);
        value.Add(ResourceStrings.GetString(
            844095764), CharacterCode.Code49);
        value.Add(ResourceStrings.GetString(
            844095774), CharacterCode.Code50);
        value.Add(ResourceStrings.GetString(
            844095747), CharacterCode.Code51);
        value.Add(ResourceStrings.GetString(
            844095797), CharacterCode.Code52);
        value.Add(ResourceStrings.GetString(
            844095807), CharacterCode.Code53);
        value.Add(ResourceStrings.GetString(
            844095777), CharacterCode.Code54);
        value.Add(ResourceStrings.GetString(
            844095787), CharacterCode.Code55);
        value.Add(ResourceStrings.GetString(
            844095965), CharacterCode.Code56);
        value.Add(ResourceStrings.GetString(
            844095943), CharacterCode.Code73);
        value.Add(ResourceStrings.GetString(
            844095944), CharacterCode.Code74);
        value.Add(ResourceStrings.GetString(
            844095997), CharacterCode.Code76);
        value.Add(ResourceStrings.GetString(
            844095974), CharacterCode.Code77);
        value.Add(ResourceStrings.GetString(
            844095979), CharacterCode.Code78);
        value.Add(ResourceStrings.GetString(
            844095900), CharacterCode.Code58);
        value.Add(ResourceStrings.GetString(
            844095879), CharacterCode.Code59);
        value.Add(ResourceStrings.GetString(
            844095881), CharacterCode.Code60);
        value.Add(ResourceStrings.GetString(
            844095923), CharacterCode.Code166);
        value.Add(ResourceStrings.GetString(
            844095909), CharacterCode.Code72);
        value.Add(ResourceStrings.GetString(
            844095919), CharacterCode.Code79);
        value.Add(ResourceStrings.GetString(
            844095569), CharacterCode.Code173);
        value.Add(ResourceStrings.GetString(
            844095578), CharacterCode.Code80);
        value.Add(ResourceStrings.GetString(
            844095564), CharacterCode.Code81);
        value.Add(ResourceStrings.GetString(
            844095606), CharacterCode.Code100);
        value.Add(ResourceStrings.GetString(
            844095608), CharacterCode.Code101);
        value.Add(ResourceStrings.GetString(
            844095586), CharacterCode.Code103);
        value.Add(ResourceStrings.GetString(
            844095508), CharacterCode.Code104);
        value.Add(ResourceStrings.GetString(
            844095513), CharacterCode.Code105);
        value.Add(ResourceStrings.GetString(
            844091550), CharacterCode.Code102);
        value.Add(ResourceStrings.GetString(
            844095491), CharacterCode.Code75);
        value.Add(ResourceStrings.GetString(
            844095541), CharacterCode.Code182);
        value.Add(ResourceStrings.GetString(
            844095551), CharacterCode.Code209);
        value.Add(ResourceStrings.GetString(
            844095521), CharacterCode.Code210);
        // Assigned only after every Add has succeeded, so the field is never seen half filled;
        // nothing in this class replaces or changes the table afterwards.
        _codesByExtension = value;
    }

    /// <summary>
    /// Creates a stream over the content of the given stream.
    /// </summary>
    /// <param name="fileStream">
    /// File stream.
    /// </param>
    /// <returns>
    /// The created stream.
    /// </returns>
    public static PassThroughStream CreateFromStream(Stream fileStream)
    {
        // Buffers the entire content into memory through ReadAllBytes, so the returned
        // PassThroughStream is built from a byte array rather than from the source stream; the
        // source is neither closed nor disposed here and, on ReadAllBytes' general path, is left
        // positioned at its end.
        return new PassThroughStream(ReadAllBytes(fileStream));
    }

    /// <summary>
    /// Copies stream to a buffer stream.
    /// </summary>
    /// <param name="fileStream">
    /// The file stream.
    /// </param>
    /// <returns>
    /// The <see cref="ForwardingWriteStream"/>.
    /// </returns>
    public static ForwardingWriteStream CopyToBuffer(Stream fileStream)
    {
        // Chunk buffer reused for every Read; its size only sets how many reads are needed, not
        // what is copied.
        byte[] array = new byte[16384];
        int num;
        // The returned stream belongs to the caller; it is not disposed here even if a Read or
        // Write below throws.
        ForwardingWriteStream result = new ForwardingWriteStream();
        // Rewinds first so the whole stream is copied no matter where its position was; a stream
        // that cannot seek throws NotSupportedException here, before anything is copied.
        fileStream.Seek(0L, SeekOrigin.Begin);
        // Stops when Read returns 0, the end-of-stream signal; Read may return fewer bytes than
        // asked for, so only num bytes of each pass are written. A 40,000-byte stream read in full
        // chunks takes reads of 16,384, 16,384 and 7,232 bytes, then a final 0.
        while ((num = fileStream.Read(array, 0, array.Length)) > 0)
        {
            result.Write(array, 0, num);
        }

        // No Seek is done on the result here, and the source is left at its end.
        return result;
    }

    /// <summary>
    /// Convert stream to byte array.
    /// </summary>
    /// <param name="fileStream">
    /// The file stream.
    /// </param>
    /// <returns>
    /// The <see cref="byte"/> array.
    /// </returns>
    public static byte[] ReadAllBytes(Stream fileStream)
    {
        // MemoryStream.ToArray copies the whole content regardless of Position, so this shortcut
        // needs no rewind and leaves the stream's position untouched.
        if (fileStream is MemoryStream)
        {
            return ((MemoryStream)fileStream).ToArray();
        }

        // A ForwardingWriteStream is turned into bytes by its own ToByteArray, also skipping the
        // rewind and read loop below.
        if (fileStream is ForwardingWriteStream)
        {
            return ((ForwardingWriteStream)fileStream).ToByteArray();
        }

        // Same 16,384-byte chunking as CopyToBuffer; the two loops are separate, so a change to
        // one is not picked up by the other.
        byte[] buffer = new byte[16384];
        int count;
        // The MemoryStream is disposed when the block ends, but ToArray runs inside it, so the
        // returned array is already a separate copy.
        using (var memoryStream = new MemoryStream())
        {
            // Rewind so the full content is read even after earlier reads moved the position; a
            // stream that cannot seek throws NotSupportedException here.
            fileStream.Seek(0L, SeekOrigin.Begin);
            // Only count bytes of each chunk are kept, so a short last read, such as 7,232 bytes
            // of a 40,000-byte stream, adds no stale bytes left from the previous pass.
            while ((count = fileStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                memoryStream.Write(buffer, 0, count);
            }

            // The array's length equals the number of bytes read after the rewind; an empty stream
            // yields a zero-length array, not null.
            return memoryStream.ToArray();
        }
    }

    /// <summary>
    /// Closes streams.
    /// </summary>
    /// <param name="connections">
    /// The streams to close.
    /// </param>
    public static void CloseAll(StreamWrapper[] connections)
    {
        // Each element goes through CloseQuietly, so a failing or null element does not stop the
        // rest from being closed; a null array itself throws NullReferenceException from the
        // foreach.
        foreach (StreamWrapper asyncConnection in connections)
        {
            CloseQuietly(asyncConnection);
        }
    }

    /// <summary>
    /// Closes stream.
    /// </summary>
    /// <param name="connection">
    /// The stream to close.
    /// </param>
    public static void CloseQuietly(StreamWrapper connection)
    {
        // The bare catch discards every exception Close throws, including NullReferenceException
        // for a null connection, so callers get no signal that a close failed.
        try
        {
            connection.Close();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Checks if string is NULL or EMPTY String.
    /// </summary>
    /// <param name="text">
    /// The string text.
    /// </param>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    public static bool IsBlank(string text)
    {
        // Only null and "" count as blank; whitespace such as " " returns false.
        return string.IsNullOrEmpty(text);
    }

    /// <summary>
    /// The get type code by extension.
    /// </summary>
    /// <param name="extension">
    /// The extension.
    /// </param>
    /// <returns>
    /// The <see cref="CharacterCode"/>.
    /// </returns>
    public static CharacterCode GetTypeCode(string extension)
    {
        // Lowers the argument with the invariant culture so lookup ignores case, e.g. "XyZ" and
        // "xyz" both look up "xyz"; a null argument throws NullReferenceException at ToLower. The
        // indexer below lowers the text again and does a second lookup with the same key.
        if (_codesByExtension.ContainsKey(extension.ToLower(CultureInfo.InvariantCulture)))
        {
            return _codesByExtension[extension.ToLower(CultureInfo.InvariantCulture)];
        }

        // Returned for any text with no matching key, so unknown input yields a value rather than
        // a KeyNotFoundException.
        return CharacterCode.Unknown;
    }
}
