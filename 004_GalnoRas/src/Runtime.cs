using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Aspose.Gis;
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Saving;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Editor;
using GalnoRas.Viewer.Options;

/// <summary>
/// Finds the GIS format of a stream by trying to load it as each known GIS file type in turn.
/// </summary>
internal sealed class GisFileTypeDetector : IFileTypeDetector2 {

    public GalnoRas.Conversion.FileTypes.FileType DetectFileType(Stream stream) {
        List<GalnoRas.Conversion.FileTypes.FileType> formatList = GalnoRas.Conversion.FileTypes.FileType.GetAll<GisFileType>().ToList();

        // The first format whose loader accepts the stream wins, so list order decides between
        // formats that could both read it. If none loads, Unknown is returned.
        long startPosition = stream.CanSeek ? stream.Position : 0;

        foreach (GalnoRas.Conversion.FileTypes.FileType format in formatList) {
            FileType format_local = format;

            try {
                LoaderFactory2.LoadVectorLayerWithOptions(format_local, stream, ConfigureLoadOptions(format_local));

                return format_local;
            }
            catch (Exception _) {
                if (stream.CanSeek) {
                    stream.Position = startPosition;
                }
                using (MemoryStream shm = new MemoryStream()) {
                    using (VectorLayer layer = VectorLayer.Create(AbstractPath.FromStream(shm), Drivers.Gpx)) {
                    }
                }
            }
        }
 
        return GalnoRas.Conversion.FileTypes.FileType.Unknown;
    }

    private DriverOptions ConfigureLoadOptions(FileType fileType) {
        DriverOptions loadOptions = null;

        // Only GML gets options: no schema location, no schema download from the internet and no
        // schema restoring. Every other format loads with null options.
        if (fileType == GisFileType.Gml) {
            loadOptions = new Aspose.Gis.Formats.Gml.GmlOptions
            {
                SchemaLocation = "",
                LoadSchemasFromInternet = false,
                RestoreSchema = false
            };
        }

        return loadOptions;
    }

}
internal static class HtmlDocumentConverter {

    /// <summary>
    /// Turns edited HTML content back into an ZenbeMex document with the given load options. A
    /// null input throws.
    /// </summary>
    internal static Document ConvertToDocument(EditableDocument input, HtmlLoadOptions options) {
        if (input == null) {
            throw new ArgumentNullException("input", "Internal error - Input document cannot be NULL at this point");
        }

        using (MemoryStream stream = new MemoryStream()) {
            // Written as UTF-8; a StreamWriter given Encoding.UTF8 puts a byte order mark first.
            using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8)) {
                writer.Write(input.GetContent());
                // Flush pushes the buffered text into the stream, and rewinding lets the Document
                // constructor read from the start.
                writer.Flush();
                stream.Position = 0;

                // The document is built while the stream is still open; leaving the using blocks
                // disposes the writer and the stream.
                return new Document(stream, options);
            }
        }
    }
}
/// <summary>
/// Writes single pages of a word-processing document as HTML through one renderer shared by all
/// pages.
/// </summary>
internal sealed class DocumentPageWriter : HtmlPageRenderer2 {
    private readonly WordsDocumentViewer viewer;

    private HtmlPageRenderer htmlRenderer;

    private WordsDocumentViewer DocumentViewer() {
        return viewer;
    }

    private HtmlPageRenderer Renderer() {
        // The renderer is created when the first page is written and reused for later pages.
        if (htmlRenderer == null) {
            htmlRenderer = InitializeRenderer();
        }

        return htmlRenderer;
    }

    /// <summary>
    /// Renders the given page of the document into the stream.
    /// </summary>
    /// <param name="pageNumber"></param>
    /// <param name="stream"></param>
    protected internal override void WritePage(int pageNumber, Stream stream) {
        // The page set is built from the HTML options, the document's page count and the requested
        // page.
        PageSet pageSet = PageSetFactory.CreatePageSet(htmlOptions, DocumentViewer().GetDocument().PageCount, pageNumber);

        Renderer().bieo(pageNumber, pageSet, stream);
    }

    private HtmlPageRenderer InitializeRenderer() {
        Document document = DocumentViewer().GetDocument();
        HtmlViewOptions options = htmlOptions;

        return new HtmlPageRenderer(document, options, StreamFactory(), resourceCatalog, resourceNameProvider, DocumentViewer().CreateSavingCallback());
    }
}
internal sealed class PorterStemmer {
    private char[] b;

    private int k;

    private int j;

    public char[] Stem(char[] w) {
        b = new char[w.Length + 1];
        System.Array.Copy(w, 0, b, 0, w.Length);
        // k indexes the last letter of the current stem; the steps shorten or rewrite the word by
        // moving k, and the result is b[0..k]. An empty input gives k = -1 and an empty result.
        k = w.Length - 1;

        // Words of one or two letters are returned unchanged.
        if (k > 1) {
            Step1();
            Step2();
            Step3();
            Step4();
            Step5();
            Step6();
        }

        char[] result = new char[k + 1];
        System.Array.Copy(b, 0, result, 0, k + 1);

        return result;
    }

    // step1() gets rid of plurals and -ed or -ing. e.g.
    //
    // caresses → caress
    // ponies   → poni
    // ties     → ti
    // caress   → caress
    // cats     → cat
    //
    // feed       → feed
    // agreed     → agree
    // disabled   → disable
    //
    // matting      → mat
    // mating       → mate
    // meeting      → meet
    // milling      → mill
    // messing      → mess
    //
    // meetings     → meet
    private void Step1() {
        if (b[k] == 's') {
            if (Ends("sses")) {
                k -= 2;
            } else if (Ends("ies")) {
                SetSuffix("i");
            } else {
                if (b[k - 1] != 's') {
                    k--;
                }
            }
        }

        // "eed" shrinks to "ee" only when the stem before it has m > 0: "agreed" becomes "agree",
        // but "feed" stays.
        if (Ends("eed")) {
            if (M() > 0) {
                k--;
            }
        } else {
            // Short-circuit evaluation leaves j at the start of whichever suffix matched, and the
            // vowel check looks only at the stem before it, so "sing" is kept.
            if ((Ends("ed") || Ends("ing")) && VowelInStem()) {
                // Drops the suffix. From here j equals k until the next successful Ends.
                k = j;

                // SetSuffix writes from j + 1, so "conflat" left after removing "ed" becomes
                // "conflate".
                if (Ends("at")) {
                    SetSuffix("ate");
                } else if (Ends("bl")) {
                    SetSuffix("ble");
                } else if (Ends("iz")) {
                    SetSuffix("ize");
                } else if (DoubleC(k)) {
                    // Drops one letter of a doubled consonant, so "hopp" becomes "hop". The letter
                    // is put back for l, s and z, so "fall" and "hiss" keep both.
                    int ch = b[k--];

                    if (ch == 'l' || ch == 's' || ch == 'z') {
                        k++;
                    }
                } else if (M() == 1 && Cvc(k)) {
                    SetSuffix("e");
                }
            }
        }
    }

    ///
    ///         Step2() turns terminal y to i when there is another vowel in the stem.
    ///
    private void Step2() {
        // The vowel test covers only the letters before the y, so "happy" becomes "happi" while
        // "sky" stays.
        if (Ends("y") && VowelInStem()) {
            b[k] = 'i';
        }
    }

    ///
    /// Step3() maps double suffices to single ones. So -ization ( = -ize plus
    /// -ation ) maps to -ize etc. Note that the string before the suffix must give
    ///         m() > 0.
    ///
    private void Step3() {
        if (k == 0) {
            return;
        }

        // The letter before the last picks the group of suffixes to test, so only a few Ends calls
        // run per word.
        switch (b[k - 1]) {
            case 'a':
                if (Ends("ational")) {
                    ReplaceSuffix("ate");
                } else if (Ends("tional")) {
                    ReplaceSuffix("tion");
                }

                break;
            case 'c':
                if (Ends("enci")) {
                    ReplaceSuffix("ence");
                } else if (Ends("anci")) {
                    ReplaceSuffix("ance");
                }

                break;
            case 'e':
                if (Ends("izer")) {
                    ReplaceSuffix("ize");
                }

                break;
            case 'l':
                if (Ends("bli")) {
                    ReplaceSuffix("ble");
                } else if (Ends("alli")) {
                    ReplaceSuffix("al");
                } else if (Ends("entli")) {
                    ReplaceSuffix("ent");
                } else if (Ends("eli")) {
                    ReplaceSuffix("e");
                } else if (Ends("ousli")) {
                    ReplaceSuffix("ous");
                }

                break;
            case 'o':
                if (Ends("ization")) {
                    ReplaceSuffix("ize");
                } else if (Ends("ation")) {
                    ReplaceSuffix("ate");
                } else {
                    if (Ends("ator")) {
                        ReplaceSuffix("ate");
                    }
                }

                break;
            case 's':
                if (Ends("alism")) {
                    ReplaceSuffix("al");
                } else if (Ends("iveness")) {
                    ReplaceSuffix("ive");
                } else if (Ends("fulness")) {
                    ReplaceSuffix("ful");
                } else {
                    if (Ends("ousness")) {
                        ReplaceSuffix("ous");
                    }
                }

                break;
            case 't':
                if (Ends("aliti")) {
                    ReplaceSuffix("al");
                } else if (Ends("iviti")) {
                    ReplaceSuffix("ive");
                } else {
                    if (Ends("biliti")) {
                        ReplaceSuffix("ble");
                    }
                }

                break;
            case 'g':
                if (Ends("logi")) {
                    ReplaceSuffix("log");
                }

                break;
        }
    }

    /* step4() deals with -ic-, -full, -ness etc. similar strategy to step3. */
    private void Step4() {
        // Switches on the final letter. "ative" and "ful" are removed outright when the stem has m
        // > 0.
        switch (b[k]) {
            case 'e':
                if (Ends("icate")) {
                    ReplaceSuffix("ic");
                } else if (Ends("ative")) {
                    ReplaceSuffix("");
                } else {
                    if (Ends("alize")) {
                        ReplaceSuffix("al");
                    }
                }

                break;
            case 'i':
                if (Ends("iciti")) {
                    ReplaceSuffix("ic");
                }

                break;
            case 'l':
                if (Ends("ical")) {
                    ReplaceSuffix("ic");
                } else {
                    if (Ends("ful")) {
                        ReplaceSuffix("");
                    }
                }

                break;
            case 's':
                if (Ends("ness")) {
                    ReplaceSuffix("");
                }

                break;
        }
    }

    /* step5() takes off -ant, -ence etc., in context <c>vcvc<v>. */
    private void Step5() {
        if (k == 0) {
            return;
        }
        // Each case reaches the shared test below only if one of its suffixes matched and set j.
        // Anything else returns with the word unchanged.
        switch (b[k - 1]) {
            case 'a':
                if (Ends("al")) {
                    break;
                }
                return;
            case 'c':
                if (Ends("ance")) {
                    break;
                }
                if (Ends("ence")) {
                    break;
                }
                return;
            case 'e':
                if (Ends("er")) {
                    break;
                }
                return;
            case 'i':
                if (Ends("ic")) {
                    break;
                }
                return;
            case 'l':
                if (Ends("able")) {
                    break;
                }
                if (Ends("ible")) {
                    break;
                }
                return;
            case 'n':
                if (Ends("ant")) {
                    break;
                }
                // Longer suffixes are tested first because the first match sets j, and the measure
                // below is taken on what is left before it.
                if (Ends("ement")) {
                    break;
                }
                if (Ends("ment")) {
                    break;
                }
                /* element etc. not stripped before the m */
                if (Ends("ent")) {
                    break;
                }
                return;
            case 'o':
                // "ion" counts only after s or t, which stay in the stem, so "adoption" becomes
                // "adopt". The j >= 0 test covers a word that is nothing but "ion".
                if (Ends("ion") && j >= 0 && (b[j] == 's' || b[j] == 't')) {
                    break;
                }
                if (Ends("ou")) {
                    break;
                }
                return;
            case 's':
                if (Ends("ism")) {
                    break;
                }
                return;
            case 't':
                if (Ends("ate")) {
                    break;
                }
                if (Ends("iti")) {
                    break;
                }
                return;
            case 'u':
                if (Ends("ous")) {
                    break;
                }
                return;
            case 'v':
                if (Ends("ive")) {
                    break;
                }
                return;
            case 'z':
                if (Ends("ize")) {
                    break;
                }
                return;
            default:
                return;
        }

        // The suffix goes only when the stem before it has m > 1. "revival" loses "al", but
        // "equal" keeps it because "equ" has m = 1.
        if (M() > 1) {
            k = j;
        }
    }

    /* step6() removes a final -e if m() > 1. */
    private void Step6() {
        // Sets j to k so that M below measures the whole word, including the final letter.
        j = k;

        if (b[k] == 'e') {
            int a = M();
            // A final e goes when m > 1, or when m is 1 and the three letters before it are not
            // consonant-vowel-consonant. So "cease" becomes "ceas" while "rate" keeps its e.
            if (a > 1 || a == 1 && !Cvc(k - 1)) {
                k--;
            }
        }

        // A final double l is cut to one when m > 1, so "controll" becomes "control".
        if (b[k] == 'l' && DoubleC(k) && M() > 1) {
            k--;
        }
    }

    private bool Cons(int i) {
        switch (b[i]) {
            case 'a':
            case 'e':
            case 'i':
            case 'o':
            case 'u':
                return false;
            case 'y':
                // A y is a consonant at the start of the word or after a vowel, and a vowel after
                // a consonant. So the y in "toy" is a consonant and the y in "by" is a vowel.
                return i == 0 || !Cons(i - 1);
            default:
                return true;
        }
    }

    /// <summary>
    /// Returns true if the stem b[0] ... b[j] contains a vowel.
    /// </summary>
    /// <returns></returns>
    private bool VowelInStem() {
        bool vf = false;

        for (int idx = 0; idx <= j; idx++) {
            if (!Cons(idx)) {
                vf = true;

                break;
            }
        }

        return vf;
    }

    /// <summary>
    /// count the sequence of vowels followed by consonants
    /// </summary>
    /// <returns></returns>
    private int M() {
        // Counts m in the form [C](VC)^m[V] over b[0..j] only, never up to k. For example "tree"
        // gives 0, "trouble" gives 1 and "troubles" gives 2.
        int n = 0;
        int pos = 0;

        while (true) {
            if (pos > j) {
                return n;
            }

            if (Cons(pos)) {
                pos++;
            } else {
                break;
            }
        }

        pos++;

        while (true) {
            if (pos > j) {
                return n;
            }

            if (!Cons(pos)) {
                pos++;
            } else {
                pos++;
                n++;

                while (true) {
                    if (pos > j) {
                        return n;
                    }

                    if (!Cons(pos)) {
                        break;
                    }

                    pos++;
                }

                pos++;
            }
        }
    }

    /// <summary>
    /// doublec(i) is true <=> i,(i-1) contain a double consonant.
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    private bool DoubleC(int i) {
        bool result;

        // The i < 1 test keeps b[i - 1] inside the buffer. A match needs the same letter twice and
        // that letter to be a consonant, so "ee" is not a double.
        if (i < 1) {
            result = false;
        } else {
            if (b[i] != b[i - 1]) {
                result = false;
            } else {
                result = Cons(i);
            }
        }

        return result;
    }

    /// <summary>
    /// cvc(i) is true <=> i-2,i-1,i has the form consonant - vowel - consonant
    /// and also if the second c is not w,x or y. this is used when trying to
    /// restore an e at the end of a short word. e.g.
    ///
    /// cav(e), lov(e), hop(e), crim(e), but
    /// snow, box, tray.
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    private bool Cvc(int i) {
        bool result = true;

        if (i < 2 || (!Cons(i) || Cons(i - 1) || !Cons(i - 2))) {
            result = false;
        }

        int ch = b[i];

        if (ch == 'w' || ch == 'x' || ch == 'y') {
            result = false;
        }

        return result;
    }

    private bool Ends(string s) {
        int length = s.Length;
        int o = k - length + 1;

        if (o < 0) {
            return false;
        }

        for (int i = 0; i < length; i++) {
            if (b[o + i] != s[i]) {
                return false;
            }
        }

        // On a match, j becomes the index of the last letter before the suffix; on no match j
        // keeps its old value. M, VowelInStem, SetSuffix and ReplaceSuffix all work on b[0..j], so
        // they depend on the most recent successful Ends call.
        j = k - length;

        return true;
    }

    internal void SetSuffix(string s) {
        int length = s.Length;
        int o = j + 1;

        for (int i = 0; i < length; i++) {
            b[o + i] = s[i];
        }

        // k moves to the end of the new suffix, so a shorter replacement shortens the word: "ies"
        // to "i" drops two letters.
        k = j + length;
    }

    internal void ReplaceSuffix(string s) {
        // Replaces only when the stem before the matched suffix has m > 0. So "relational" becomes
        // "relate", but "rational" stays because its stem "r" has m = 0.
        if (M() > 0) {
            SetSuffix(s);
        }
    }
}
/// <summary>
/// A growable list of PointF backed by an array that may be longer than the list. Only
/// data[0..size) holds elements, and the remove methods reset the freed slots to the default value.
/// </summary>
internal sealed class PointFList {
    private PointF[] data;

    private int size;

    private static PointF defaultValue;

    //==========================================================================
    // Constructors
    //==========================================================================
    /// <summary>
    /// Initializes a new instance of the <see cref="PointFList"/> class,
    /// which is empty and has no capacity.
    /// </summary>
    public PointFList() {
        // Every list made empty this way shares one zero-length array. Growth replaces it, so
        // nothing is ever written into it.
        data = empty;
    }

    private static readonly PointF[] empty = new PointF[0];
    /// <summary>
    /// Initializes a new instance of the <see cref="PointFList"/> class,
    /// which is empty and has the specified initial capacity.
    /// </summary>
    /// <param name="capacity">
    /// The number of elements that the new list can initially store.
    /// </param>
    public PointFList(int capacity) {
        ArgumentGuard.altt(capacity, "capacity");
        data = new PointF[capacity];
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PointFList"/> class to the
    /// specified elements.
    /// </summary>
    /// <param name="array">
    /// An array of elements that the new list wraps or copies.
    /// </param>
    /// <param name="copyElements">
    /// true to copy the elements of <paramref name="array"/>; false to wrap it.
    /// </param>
    public PointFList(PointF[] array, bool copyElements) {
        ArgumentGuard.alts(array, "array");
        size = array.Length;

        if (copyElements) {
            data = new PointF[size];
            array.CopyTo(data, 0);
        } else {
            // Wrapping shares the caller's array, so indexer writes show up in it. The sharing
            // ends when growth copies the elements to a new array.
            data = array;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PointFList"/> class that
    /// contains elements copied from the specified list.
    /// </summary>
    /// <param name="list">
    /// The list whose elements are copied to the new list.
    /// </param>
    public PointFList(PointFList list) {
        ArgumentGuard.alts(list, "list");
        // ToArray copies only the used elements, so the new list's capacity equals the source's
        // count.
        data = list.ToArray();
        size = list.size;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="PointFList"/> class.
    /// It has the default initial capacity.
    /// </summary>
    /// <returns>
    /// A new instance of the <see cref="PointFList"/> class that is empty and
    /// has the default initial capacity.
    /// </returns>
    public static PointFList CreateDefault() {
        return new PointFList(16);
    }

    //==========================================================================
    // Methods
    //==========================================================================
    /// <summary>
    /// Adds an element to the end of this list.
    /// </summary>
    /// <param name="value">
    /// The element to be added to the end of this list.
    /// </param>
    public void Add(PointF value) {
        EnsureCapacity(size + 1);
        data[size++] = value;
    }

    /// <summary>
    /// Adds the elements of a array to the end of this list.
    /// </summary>
    /// <param name="array">
    /// The array whose elements should be added at the end of this list.
    /// </param>
    public void AddRange(PointF[] array) {
        InsertRange(size, array);
    }

    /// <summary>
    /// Adds the elements of a collection to the end of this list.
    /// </summary>
    /// <param name="collection">
    /// The collection whose elements should be added at the end of this list.
    /// </param>
    public void AddRange(PointFList collection) {
        InsertRange(size, collection);
    }

    /// <summary>
    /// Validates whether the given index is valid for a collection with
    /// the given size.
    /// </summary>
    /// <param name="value">
    /// The index to validate.
    /// </param>
    private void ValidateIndex(int value) {
        ArgumentGuard.alts(value, 0, size - 1, "index");
    }

    /// <summary>
    /// Validates whether the given index is valid for a collection with
    /// the given size when adding elements.
    /// </summary>
    /// <param name="value">
    /// The index to validate.
    /// </param>
    private void ValidateAddIndex(int value) {
        ArgumentGuard.alts(value, 0, size, "index");
    }

    /// <summary>
    /// Validates whether the given index and given length are valid for
    /// a collection with the given size.
    /// </summary>
    /// <param name="index">
    /// The index to validate.
    /// </param>
    /// <param name="count">
    /// The length to validate.
    /// </param>
    private void ValidateIndexAndCount(int index, int count) {
        ArgumentGuard.altt(index, "index");
        ArgumentGuard.altt(count, "count");
        // An index equal to size with a count of 0 passes, so an empty range at the end is
        // allowed.
        if (index + count > size) {
            throw new ArgumentException(
                "The given index or/and count specify an invalid offset length.");
        }
    }

    /// <summary>
    /// Removes all elements from this list.
    /// </summary>
    public void Clear() {
        // Zeroes only the used slots; capacity is kept.
        System.Array.Clear(data, 0, size);
        size = 0;
    }

    /// <summary>
    /// Determines whether an element is in this list.
    /// </summary>
    /// <param name="item">
    /// The element to locate in this list.
    /// </param>
    /// <returns>
    /// true if <paramref name="item"/> is found in this list; otherwise, false.
    /// </returns>
    public bool Contains(PointF item) {
        if (this.size == 0) {
            return false;
        }
        return IndexOf(item) >= 0;
    }

    /// <summary>
    /// Copies this list or a range of its elements to a array.
    /// </summary>
    /// <param name="destination">
    /// The array that is the destination of the elements copied from this list.
    /// </param>
    public void CopyTo(PointF[] destination) {
        CopyTo(destination, 0);
    }

    /// <summary>
    /// Copies this list or a range of its elements to a array,
    /// starting at a particular array index.
    /// </summary>
    /// <param name="destination">
    /// The array that is the destination of the elements copied from this list.
    /// </param>
    /// <param name="destinationIndex">
    /// The zero-based index in <paramref name="destination"/> at
    /// which copying starts.
    /// </param>
    public void CopyTo(PointF[] destination,
                       int destinationIndex) {
        // Copies exactly size elements. The destination must have that much room from
        // destinationIndex, or Array.Copy throws.
        System.Array.Copy(data, 0, destination, destinationIndex, size);
    }

    /// <summary>
    /// Copies a range of consecutive elements of this list, starting at the
    /// specified source index, to the specified destination index of
    /// the destination array.
    /// </summary>
    /// <param name="sourceIndex">
    /// The zero-based index in this list at which copying begins.
    /// </param>
    /// <param name="destination">
    /// The array that is the destination of the elements copied from this list.
    /// </param>
    /// <param name="destinationIndex">
    /// The zero-based index in <paramref name="destination"/> at
    /// which copying starts.
    /// </param>
    /// <param name="count">
    /// The number of consecutive elements to copy.
    /// </param>
    public void CopyTo(int sourceIndex,
                       PointF[] destination,
                       int destinationIndex,
                       int count) {
        this.ValidateIndexAndCount(sourceIndex, count);
        System.Array.Copy(data, sourceIndex, destination, destinationIndex, count);
    }

    /// <summary>
    /// Ensures whether this list can hold the given number of elements
    /// without having to increase it's internal size.
    /// </summary>
    /// <param name="capacity">
    /// The requested number of elements in this list.
    /// </param>
    private void EnsureCapacity(int capacity) {
        if (data.Length >= capacity) {
            return;
        }

        // Grows from 0 to 4, otherwise doubles, and takes the request itself when doubling is not
        // enough. So 16 slots needing 17 become 32, and 4 slots needing 14 become 14.
        int size = (data.Length == 0) ? 4 : this.data.Length * 2;

        if (size < capacity) {
            size = capacity;
        }

        this.SetCapacity(size);
    }

    /// <summary>
    /// Returns a new list constructed from this list by copying
    /// the specified range.
    /// </summary>
    /// <param name="index">
    /// The zero-based index in this list at which the range starts.
    /// </param>
    /// <param name="count">
    /// The number of elements in the range.
    /// </param>
    /// <returns>The new list constructed from this list by copying the specific
    /// range.</returns>
    public PointFList GetRange(int index, int count) {
        this.ValidateIndexAndCount(index, count);

        PointFList range = new PointFList(count);
        Array.Copy(this.data, index, range.data, 0, count);
        range.size = count;
        return range;
    }

    /// <summary>
    /// Searches for the specified element and returns the zero-based index of
    /// the first occurrence within the entire <see cref="PointFList"/>.
    /// </summary>
    /// <param name="value">
    /// The element to locate in this list.
    /// </param>
    /// <returns>
    /// The zero-based index of item within the entire
    /// <see cref="PointFList"/>, if found;
    /// otherwise, –1.
    /// </returns>
    public int IndexOf(PointF value) {
        return IndexOf(value, 0);
    }

    /// <summary>
    /// Searches for the specified element and returns the zero-based index
    /// of the first occurrence within the range of elements in the
    /// <see cref="PointFList"/> that extends from the specified
    /// index to the last element.
    /// </summary>
    /// <param name="value">
    /// The element to locate in this list.
    /// </param>
    /// <param name="startIndex">
    /// The zero-based starting index of the search.
    /// </param>
    /// <returns>
    /// The zero-based index of the first occurrence of item within the range
    /// of elements in the <see cref="PointFList"/> that extends from
    /// startIndex to the last element, if found;
    /// otherwise, –1.
    /// </returns>
    public int IndexOf(PointF value, int startIndex) {
        // Searches from startIndex to the end of the used elements.
        return IndexOf(value, startIndex, this.size - startIndex);
    }

    /// <summary>
    /// Searches for the specified element and returns the zero-based index of
    /// the first occurrence within the range of elements in the
    /// <see cref="PointFList"/> that starts at the specified index
    /// and contains the specified number of elements.
    /// </summary>
    /// <param name="value">
    /// The element to locate in this list.
    /// </param>
    /// <param name="startIndex">
    /// The zero-based starting index of the search.
    /// </param>
    /// <param name="count">
    /// The number of elements in the section to search.
    /// </param>
    /// <returns>
    /// The zero-based index of the first occurrence of item within the range
    /// of elements in the <see cref="PointFList"/> that starts at
    /// startIndex and contains the number of elements specified in
    /// count, if found; otherwise, –1.
    /// </returns>
    public int IndexOf(PointF value,
                       int startIndex,
                       int count) {
        ValidateIndexAndCount(startIndex, count);

        // Array.IndexOf compares with PointF equality, so X and Y must match exactly. The search
        // stays within the used part.
        return Array.IndexOf<PointF>(data, value, startIndex, count);
    }

    /// <summary>
    /// Inserts an element into this list at the specified index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index at which item should be inserted.
    /// </param>
    /// <param name="value">
    /// The element to insert.
    /// </param>
    public void Insert(int index, PointF value) {
        // Validates before growing, so a bad index leaves capacity and contents unchanged.
        this.ValidateAddIndex(index);
        this.EnsureCapacity(size + 1);
        if (index < this.size) {
            System.Array.Copy(this.data,
                              index,
                              this.data,
                              index + 1,
                              this.size - index);
        }
        this.data[index] = value;
        this.size++;
    }

    /// <summary>
    /// Inserts the elements of a array into this list at the
    /// specified index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index at which the new elements should be inserted.
    /// </param>
    /// <param name="array">
    /// The array whose elements should be inserted into this list.
    /// </param>
    public void InsertRange(int index, PointF[] array) {
        ArgumentGuard.alts(array, "array");
        this.InsertRange(index, array, array.Length);
    }

    /// <summary>
    /// Inserts the elements of a collection into this list at the
    /// specified index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index at which the new elements should be inserted.
    /// </param>
    /// <param name="list">
    /// The collection whose elements should be inserted into this list.
    /// </param>
    public void InsertRange(int index, PointFList list) {
        ArgumentGuard.alts(list, "list");
        this.InsertRange(index, list.data, list.size);
    }

    /// <summary>
    /// Inserts a number of elements of a array into this list at the
    /// specified index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index at which the new elements should be inserted.
    /// </param>
    /// <param name="array">
    /// The array whose elements should be inserted into this list.
    /// </param>
    /// <param name="count">
    /// The number of elements to insert from the array.
    /// </param>
    private void InsertRange(int index, PointF[] array, int count) {
        this.ValidateAddIndex(index);
        // Inserting nothing returns before any growth.
        if (count == 0) {
            return;
        }
        this.EnsureCapacity(size + count);
        // Moves the tail right by count to open the gap before it is filled.
        if (index < size) {
            System.Array.Copy(data, index, data, index + count, size - index);
        }
        // When the source is this list's own buffer, the shift above has already moved its tail,
        // so the inserted copy is taken from the two pieces around the gap. For [A,B,C] inserted
        // into itself at 1, the buffer goes [A,_,_,_,B,C], then [A,A,_,_,B,C], then [A,A,B,C,B,C].
        // If EnsureCapacity replaced the buffer, the old array still holds the original elements
        // and the plain copy below is used instead.
        if (this.data == array) {
            System.Array.Copy(data, 0, data, index, index);
            System.Array.Copy(data, index + count, data, index * 2, size - index);
        } else {
            System.Array.Copy(array, 0, this.data, index, count);
        }
        this.size += count;
    }

    /// <summary>
    /// Searches for the specified element and returns the zero-based index of
    /// the last occurrence within the entire <see cref="PointFList"/>.
    /// </summary>
    /// <param name="value">
    /// The element to locate in this list.
    /// </param>
    /// <returns>
    /// The zero-based index of the last occurrence of item within the entire
    /// list, if found; otherwise, –1.
    /// </returns>
    public int LastIndexOf(PointF value) {
        return this.size == 0 ? -1 : LastIndexOf(value, this.size - 1);
    }

    /// <summary>
    /// Searches for the specified element and returns the zero-based index of
    /// the last occurrence within the range of elements in the
    /// <see cref="PointFList"/> that extends from the first element to the
    /// specified index.
    /// </summary>
    /// <param name="value">
    /// The element to locate in this list.
    /// </param>
    /// <param name="startIndex">
    /// The zero-based starting index of the backward search.
    /// </param>
    /// <returns>
    /// The zero-based index of the last occurrence of item within the range
    /// of elements in the <see cref="PointFList"/> that extends from the
    /// first element to startIndex, if found; otherwise, –1.
    /// </returns>
    public int LastIndexOf(PointF value, int startIndex) {
        return LastIndexOf(value, startIndex, startIndex + 1);
    }

    /// <summary>
    /// Searches for the specified element and returns the zero-based index of
    /// the last occurrence within the range of elements in the
    /// <see cref="PointFList"/> that contains the specified number of
    /// elements and ends at the specified index.
    /// </summary>
    /// <param name="value">
    /// The element to locate in this list.
    /// </param>
    /// <param name="startIndex">
    /// The zero-based starting index of the backward search.
    /// </param>
    /// <param name="count">
    /// The number of elements in the section to search.
    /// </param>
    /// <returns>
    /// The zero-based index of the last occurrence of item within the range
    /// of elements in the <see cref="PointFList"/> that contains the
    /// number of elements specified in count and ends at startIndex,
    /// if found; otherwise, –1.
    /// </returns>
    public int LastIndexOf(PointF value, int startIndex, int count) {
        this.ValidateIndex(startIndex);
        int index = this.size - 1 - startIndex;
        this.ValidateIndexAndCount(index, count);

        return Array.LastIndexOf(this.data, value, startIndex, count);
    }

    /// <summary>
    /// Removes the first occurrence of a specific element from this list.
    /// </summary>
    /// <param name="item">
    /// The element to remove from this list.
    /// </param>
    /// <returns>
    /// true if item is successfully removed; otherwise, false. This method also
    /// returns false if item was not found in this list.
    /// </returns>
    public bool Remove(PointF item) {
        int index = this.IndexOf(item);

        if (index >= 0) {
            this.RemoveAt(index);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes the element at the specified index of this list.
    /// </summary>
    /// <param name="index">
    /// The zero-based index of the element to remove.
    /// </param>
    public void RemoveAt(int index) {
        ValidateIndex(index);
        size--;
        if (index < size) {
            System.Array.Copy(data, index + 1, data, index, size - index);
        }
        // Clears the vacated last slot so unused slots stay at the default value.
        data[size] = defaultValue;
    }

    /// <summary>
    /// Removes a range of elements from this list.
    /// </summary>
    /// <param name="index">
    /// The zero-based starting index of the range of elements to remove.
    /// </param>
    /// <param name="count">
    /// The number of elements to remove.
    /// </param>
    public void RemoveRange(int index, int count) {
        ValidateIndexAndCount(index, count);
        if (count == 0) {
            return;
        }
        size -= count;
        if (index < size) {
            System.Array.Copy(data, index + count, data, index, size - index);
        }
        // Clears the count slots freed at the end.
        System.Array.Clear(data, size, count);
    }

    /// <summary>
    /// Reverses the order of the elements in the entire <see cref="PointFList"/>.
    /// </summary>
    public void Reverse() {
        Reverse(0, this.size);
    }

    /// <summary>
    /// Reverses the order of the elements in the specified range.
    /// </summary>
    /// <param name="index">
    /// The zero-based starting index of the range to reverse.
    /// </param>
    /// <param name="count">
    /// The number of elements in the range to reverse.
    /// </param>
    public void Reverse(int index, int count) {
        this.ValidateIndexAndCount(index, count);
        System.Array.Reverse(this.data, index, count);
    }

    /// <summary>
    /// Copies the elements of the <see cref="PointFList"/> to a new
    /// array.
    /// </summary>
    /// <returns>
    /// An array containing copies of the elements of the
    /// <see cref="PointFList"/>.
    /// </returns>
    public PointF[] ToArray() {
        PointF[] array = new PointF[this.size];
        System.Array.Copy(data, 0, array, 0, this.size);
        return array;
    }

    /// <summary>
    /// Returns a string that represents the current PointFList.
    /// </summary>
    /// <returns></returns>
    public override string ToString() {
        StringBuilder buffer = new StringBuilder();

        for (int i = 0; i < this.size; i++) {
            if (i > 0) {
                buffer.Append(' ');
            }
            // Each point is written in PointF's own text form, separated by single spaces.
            buffer.Append(this.data[i]);
        }
        return buffer.ToString();
    }

    public void TrimExcess() {
        // Shrinks only when under 90% full. With capacity 32 the threshold is 28, so a count of 20
        // trims to 20 and a count of 29 leaves it. An empty list gets the shared empty array.
        int threshold = (int)(((double)this.data.Length) * 0.9);

        if (this.size < threshold) {
            this.SetCapacity(this.size);
        }
    }
    //==========================================================================
    // Capacity and count
    //==========================================================================

    /// <summary>
    /// Gets the total number of elements the internal data structure can
    /// hold without resizing.
    /// </summary>
    /// <returns>
    /// The number of elements that the list can contain before resizing is
    /// required.
    /// </returns>
    public int GetCapacity() {
        return this.data.Length;
    }

    /// <summary>
    /// Sets the total number of elements the internal data structure can
    /// hold without resizing.
    /// </summary>
    /// <param name="value">
    /// The number of elements that the list can contain before resizing is
    /// required.
    /// </param>
    public void SetCapacity(int value) {
        // Returns before validation when the capacity already matches.
        if (value == this.data.Length) {
            return;
        }
        ArgumentGuard.altt(value, "value");
        if (value < this.size) {
            throw new ArgumentOutOfRangeException(
                "value",
                "The specified capacity is less than the current size.");
        }
        // A capacity of zero goes back to the shared empty array instead of a new one. Growth
        // copies only the used elements.
        if (value > 0) {
            PointF[] array = new PointF[value];
            if (this.size > 0) {
                System.Array.Copy(this.data, 0, array, 0, this.size);
            }
            this.data = array;
        } else {
            data = empty;
        }
    }

    /// <summary>
    /// Gets the number of elements contained in this list.
    /// </summary>
    /// <returns>The number of elements in this list.</returns>
    public int GetCount() {
        return this.size;
    }

    //==========================================================================
    // Indexers
    //==========================================================================

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    /// <value>
    /// The element at the specified index.
    /// </value>
    /// <remarks>
    /// The index is no longer valid after a call to an impacting member of the
    /// list; it is possible that the index no longer refers to the same element
    /// in the list, or no longer refers to any comparisons at all, so the user
    /// would have to retrieve the index again.
    /// </remarks>
    [IndexerName("csiu")]
    public PointF this[int index] {
        get {
            // Checks against count, not capacity, so slots past the end cannot be read or written.
            this.ValidateIndex(index);
            return this.data[index];
        }
        set {
            this.ValidateIndex(index);
            this.data[index] = value;
        }
    }

    internal bool ContentEquals(PointFList other) {
        if (other == null) {
            return false;
        }

        if (this == other) {
            return true;
        }

        if (this.GetCount() != other.GetCount()) {
            return false;
        }

        for (int i = 0; i < this.GetCount(); i++) {
            // PointF inequality compares X and Y exactly.
            if (this[i] != other[i]) {
                return false;
            }
        }

        return true;
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }

        if (this == obj) {
            return true;
        }

        // Exact type check, so an object of any other type is never equal to a list.
        if (obj.GetType() != typeof(PointFList)) {
            return false;
        }

        return this.ContentEquals((PointFList)obj);
    }

    public override int GetHashCode() {
        // Hashes contents to agree with Equals; float hashes already treat 0.0 and -0.0 alike.
        int hash = 0;
        for (int i = 0; i < this.size; i++) {
            hash = (hash * 397 ^ this.data[i].X.GetHashCode()) * 397 ^ this.data[i].Y.GetHashCode();
        }
        return hash;
    }
}
