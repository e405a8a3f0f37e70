/*
 * Detects which of two DGN layouts a stream holds and loads its elements into a DgnImage. Each
 * detection first rewinds to the position the stream had at construction, and each probe leaves
 * the stream back there, so ReadHeader, IsDgnFile and LoadImage can be repeated. LoadImage runs
 * ReadHeader first because element reading depends on the settings it stores. V8 streams go
 * through a tree loader, while V7 streams are read element by element until the reader yields
 * null. During sequential reading the first root element fixes scale, origin and units, and color
 * indexes are resolved against the palette held in the settings.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.FileFormats.Dgn.DgnElements;

internal sealed class DgnImageReader
{
    /// <summary>
    /// One element reader serves both sequential reads and V8 root collection.
    /// </summary>
    private readonly DgnElementReader elementReader;
    private readonly Stream stream;
    /// <summary>
    /// Every detection rewinds to this position, so the DGN data need not begin at offset 0.
    /// </summary>
    private readonly long startPosition;
    /// <summary>
    /// This is null until ReadHeader runs. ReadNextElement and InitializeElement both read and
    /// update it.
    /// </summary>
    private DgnSettings settings;

    public DgnImageReader(Stream a)
    {
        this.elementReader = new DgnElementReader();
        this.startPosition = a.Position;
        this.stream = a;
    }

    /// <summary>
    /// These colors are stored in the settings when an element has a color index but no palette has
    /// been stored yet.
    /// </summary>
    private static readonly int[] DefaultPalette = new[]
    {
        Color.MakeArgb(255, 255, 255, 255),
        Color.MakeArgb(255, 0, 0, 255),
        Color.MakeArgb(255, 0, 255, 0),
        Color.MakeArgb(255, 255, 0, 0),
        Color.MakeArgb(255, 255, 255, 0),
        Color.MakeArgb(255, 255, 0, 255),
        Color.MakeArgb(255, 255, 127, 0),
        Color.MakeArgb(255, 0, 255, 255),
        Color.MakeArgb(255, 64, 64, 64),
        Color.MakeArgb(255, 192, 192, 192),
        Color.MakeArgb(255, 254, 0, 96),
        Color.MakeArgb(255, 160, 224, 0),
        Color.MakeArgb(255, 0, 254, 160),
        Color.MakeArgb(255, 128, 0, 160),
        Color.MakeArgb(255, 176, 176, 176),
        Color.MakeArgb(255, 0, 240, 240),
        Color.MakeArgb(255, 240, 240, 240),
        Color.MakeArgb(255, 0, 0, 240),
        Color.MakeArgb(255, 0, 240, 0),
        Color.MakeArgb(255, 240, 0, 0),
        Color.MakeArgb(255, 240, 240, 0),
        Color.MakeArgb(255, 240, 0, 240),
        Color.MakeArgb(255, 240, 122, 0),
        Color.MakeArgb(255, 0, 240, 240),
        Color.MakeArgb(255, 240, 240, 240),
        Color.MakeArgb(255, 0, 0, 240),
        Color.MakeArgb(255, 0, 240, 0),
        Color.MakeArgb(255, 240, 0, 0),
        Color.MakeArgb(255, 240, 240, 0),
        Color.MakeArgb(255, 240, 0, 240),
        Color.MakeArgb(255, 240, 122, 0),
        Color.MakeArgb(255, 0, 225, 225),
        Color.MakeArgb(255, 225, 225, 225),
        Color.MakeArgb(255, 0, 0, 225),
        Color.MakeArgb(255, 0, 225, 0),
        Color.MakeArgb(255, 225, 0, 0),
        Color.MakeArgb(255, 225, 225, 0),
        Color.MakeArgb(255, 225, 0, 225),
        Color.MakeArgb(255, 225, 117, 0),
        Color.MakeArgb(255, 0, 225, 225),
        Color.MakeArgb(255, 225, 225, 225),
        Color.MakeArgb(255, 0, 0, 225),
        Color.MakeArgb(255, 0, 225, 0),
        Color.MakeArgb(255, 225, 0, 0),
        Color.MakeArgb(255, 225, 225, 0),
        Color.MakeArgb(255, 225, 0, 225),
        Color.MakeArgb(255, 225, 117, 0),
        Color.MakeArgb(255, 0, 210, 210),
        Color.MakeArgb(255, 210, 210, 210),
        Color.MakeArgb(255, 0, 0, 210),
        Color.MakeArgb(255, 0, 210, 0),
        Color.MakeArgb(255, 210, 0, 0),
        Color.MakeArgb(255, 210, 210, 0),
        Color.MakeArgb(255, 210, 0, 210),
        Color.MakeArgb(255, 210, 112, 0),
        Color.MakeArgb(255, 0, 210, 210),
        Color.MakeArgb(255, 210, 210, 210),
        Color.MakeArgb(255, 0, 0, 210),
        Color.MakeArgb(255, 0, 210, 0),
        Color.MakeArgb(255, 210, 0, 0),
        Color.MakeArgb(255, 210, 210, 0),
        Color.MakeArgb(255, 210, 0, 210),
        Color.MakeArgb(255, 210, 112, 0),
        Color.MakeArgb(255, 0, 195, 195),
        Color.MakeArgb(255, 195, 195, 195),
        Color.MakeArgb(255, 0, 0, 195),
        Color.MakeArgb(255, 0, 195, 0),
        Color.MakeArgb(255, 195, 0, 0),
        Color.MakeArgb(255, 195, 195, 0),
        Color.MakeArgb(255, 195, 0, 195),
        Color.MakeArgb(255, 195, 107, 0),
        Color.MakeArgb(255, 0, 195, 195),
        Color.MakeArgb(255, 195, 195, 195),
        Color.MakeArgb(255, 0, 0, 195),
        Color.MakeArgb(255, 0, 195, 0),
        Color.MakeArgb(255, 195, 0, 0),
        Color.MakeArgb(255, 195, 195, 0),
        Color.MakeArgb(255, 195, 0, 195),
        Color.MakeArgb(255, 195, 107, 0),
        Color.MakeArgb(255, 0, 180, 180),
        Color.MakeArgb(255, 180, 180, 180),
        Color.MakeArgb(255, 0, 0, 180),
        Color.MakeArgb(255, 0, 180, 0),
        Color.MakeArgb(255, 180, 0, 0),
        Color.MakeArgb(255, 180, 180, 0),
        Color.MakeArgb(255, 180, 0, 180),
        Color.MakeArgb(255, 180, 102, 0),
        Color.MakeArgb(255, 0, 180, 180),
        Color.MakeArgb(255, 180, 180, 180),
        Color.MakeArgb(255, 0, 0, 180),
        Color.MakeArgb(255, 0, 180, 0),
        Color.MakeArgb(255, 180, 0, 0),
        Color.MakeArgb(255, 180, 180, 0),
        Color.MakeArgb(255, 180, 0, 180),
        Color.MakeArgb(255, 180, 102, 0),
        Color.MakeArgb(255, 0, 165, 165),
        Color.MakeArgb(255, 165, 165, 165),
        Color.MakeArgb(255, 0, 0, 165),
        Color.MakeArgb(255, 0, 165, 0),
        Color.MakeArgb(255, 165, 0, 0),
        Color.MakeArgb(255, 165, 165, 0),
        Color.MakeArgb(255, 165, 0, 165),
        Color.MakeArgb(255, 165, 97, 0),
        Color.MakeArgb(255, 0, 165, 165),
        Color.MakeArgb(255, 165, 165, 165),
        Color.MakeArgb(255, 0, 0, 165),
        Color.MakeArgb(255, 0, 165, 0),
        Color.MakeArgb(255, 165, 0, 0),
        Color.MakeArgb(255, 165, 165, 0),
        Color.MakeArgb(255, 165, 0, 165),
        Color.MakeArgb(255, 165, 97, 0),
        Color.MakeArgb(255, 0, 150, 150),
        Color.MakeArgb(255, 150, 150, 150),
        Color.MakeArgb(255, 0, 0, 150),
        Color.MakeArgb(255, 0, 150, 0),
        Color.MakeArgb(255, 150, 0, 0),
        Color.MakeArgb(255, 150, 150, 0),
        Color.MakeArgb(255, 150, 0, 150),
        Color.MakeArgb(255, 150, 92, 0),
        Color.MakeArgb(255, 0, 150, 150),
        Color.MakeArgb(255, 150, 150, 150),
        Color.MakeArgb(255, 0, 0, 150),
        Color.MakeArgb(255, 0, 150, 0),
        Color.MakeArgb(255, 150, 0, 0),
        Color.MakeArgb(255, 150, 150, 0),
        Color.MakeArgb(255, 150, 0, 150),
        Color.MakeArgb(255, 150, 92, 0),
        Color.MakeArgb(255, 0, 135, 135),
        Color.MakeArgb(255, 135, 135, 135),
        Color.MakeArgb(255, 0, 0, 135),
        Color.MakeArgb(255, 0, 135, 0),
        Color.MakeArgb(255, 135, 0, 0),
        Color.MakeArgb(255, 135, 135, 0),
        Color.MakeArgb(255, 135, 0, 135),
        Color.MakeArgb(255, 135, 87, 0),
        Color.MakeArgb(255, 0, 135, 135),
        Color.MakeArgb(255, 135, 135, 135),
        Color.MakeArgb(255, 0, 0, 135),
        Color.MakeArgb(255, 0, 135, 0),
        Color.MakeArgb(255, 135, 0, 0),
        Color.MakeArgb(255, 135, 135, 0),
        Color.MakeArgb(255, 135, 0, 135),
        Color.MakeArgb(255, 135, 87, 0),
        Color.MakeArgb(255, 0, 120, 120),
        Color.MakeArgb(255, 120, 120, 120),
        Color.MakeArgb(255, 0, 0, 120),
        Color.MakeArgb(255, 0, 120, 0),
        Color.MakeArgb(255, 120, 0, 0),
        Color.MakeArgb(255, 120, 120, 0),
        Color.MakeArgb(255, 120, 0, 120),
        Color.MakeArgb(255, 120, 82, 0),
        Color.MakeArgb(255, 0, 120, 120),
        Color.MakeArgb(255, 120, 120, 120),
        Color.MakeArgb(255, 0, 0, 120),
        Color.MakeArgb(255, 0, 120, 0),
        Color.MakeArgb(255, 120, 0, 0),
        Color.MakeArgb(255, 120, 120, 0),
        Color.MakeArgb(255, 120, 0, 120),
        Color.MakeArgb(255, 120, 82, 0),
        Color.MakeArgb(255, 0, 105, 105),
        Color.MakeArgb(255, 105, 105, 105),
        Color.MakeArgb(255, 0, 0, 105),
        Color.MakeArgb(255, 0, 105, 0),
        Color.MakeArgb(255, 105, 0, 0),
        Color.MakeArgb(255, 105, 105, 0),
        Color.MakeArgb(255, 105, 0, 105),
        Color.MakeArgb(255, 105, 77, 0),
        Color.MakeArgb(255, 0, 105, 105),
        Color.MakeArgb(255, 105, 105, 105),
        Color.MakeArgb(255, 0, 0, 105),
        Color.MakeArgb(255, 0, 105, 0),
        Color.MakeArgb(255, 105, 0, 0),
        Color.MakeArgb(255, 105, 105, 0),
        Color.MakeArgb(255, 105, 0, 105),
        Color.MakeArgb(255, 105, 77, 0),
        Color.MakeArgb(255, 0, 90, 90),
        Color.MakeArgb(255, 90, 90, 90),
        Color.MakeArgb(255, 0, 0, 90),
        Color.MakeArgb(255, 0, 90, 0),
        Color.MakeArgb(255, 90, 0, 0),
        Color.MakeArgb(255, 90, 90, 0),
        Color.MakeArgb(255, 90, 0, 90),
        Color.MakeArgb(255, 90, 72, 0),
        Color.MakeArgb(255, 0, 90, 90),
        Color.MakeArgb(255, 90, 90, 90),
        Color.MakeArgb(255, 0, 0, 90),
        Color.MakeArgb(255, 0, 90, 0),
        Color.MakeArgb(255, 90, 0, 0),
        Color.MakeArgb(255, 90, 90, 0),
        Color.MakeArgb(255, 90, 0, 90),
        Color.MakeArgb(255, 90, 72, 0),
        Color.MakeArgb(255, 0, 75, 75),
        Color.MakeArgb(255, 75, 75, 75),
        Color.MakeArgb(255, 0, 0, 75),
        Color.MakeArgb(255, 0, 75, 0),
        Color.MakeArgb(255, 75, 0, 0),
        Color.MakeArgb(255, 75, 75, 0),
        Color.MakeArgb(255, 75, 0, 75),
        Color.MakeArgb(255, 75, 67, 0),
        Color.MakeArgb(255, 0, 75, 75),
        Color.MakeArgb(255, 75, 75, 75),
        Color.MakeArgb(255, 0, 0, 75),
        Color.MakeArgb(255, 0, 75, 0),
        Color.MakeArgb(255, 75, 0, 0),
        Color.MakeArgb(255, 75, 75, 0),
        Color.MakeArgb(255, 75, 0, 75),
        Color.MakeArgb(255, 75, 67, 0),
        Color.MakeArgb(255, 0, 60, 60),
        Color.MakeArgb(255, 60, 60, 60),
        Color.MakeArgb(255, 0, 0, 60),
        Color.MakeArgb(255, 0, 60, 0),
        Color.MakeArgb(255, 60, 0, 0),
        Color.MakeArgb(255, 60, 60, 0),
        Color.MakeArgb(255, 60, 0, 60),
        Color.MakeArgb(255, 60, 62, 0),
        Color.MakeArgb(255, 0, 60, 60),
        Color.MakeArgb(255, 60, 60, 60),
        Color.MakeArgb(255, 0, 0, 60),
        Color.MakeArgb(255, 0, 60, 0),
        Color.MakeArgb(255, 60, 0, 0),
        Color.MakeArgb(255, 60, 60, 0),
        Color.MakeArgb(255, 60, 0, 60),
        Color.MakeArgb(255, 60, 62, 0),
        Color.MakeArgb(255, 0, 45, 45),
        Color.MakeArgb(255, 45, 45, 45),
        Color.MakeArgb(255, 0, 0, 45),
        Color.MakeArgb(255, 0, 45, 0),
        Color.MakeArgb(255, 45, 0, 0),
        Color.MakeArgb(255, 45, 45, 0),
        Color.MakeArgb(255, 45, 0, 45),
        Color.MakeArgb(255, 45, 57, 0),
        Color.MakeArgb(255, 0, 45, 45),
        Color.MakeArgb(255, 45, 45, 45),
        Color.MakeArgb(255, 0, 0, 45),
        Color.MakeArgb(255, 0, 45, 0),
        Color.MakeArgb(255, 45, 0, 0),
        Color.MakeArgb(255, 45, 45, 0),
        Color.MakeArgb(255, 45, 0, 45),
        Color.MakeArgb(255, 45, 57, 0),
        Color.MakeArgb(255, 0, 30, 30),
        Color.MakeArgb(255, 30, 30, 30),
        Color.MakeArgb(255, 0, 0, 30),
        Color.MakeArgb(255, 0, 30, 0),
        Color.MakeArgb(255, 30, 0, 0),
        Color.MakeArgb(255, 30, 30, 0),
        Color.MakeArgb(255, 30, 0, 30),
        Color.MakeArgb(255, 30, 52, 0),
        Color.MakeArgb(255, 0, 30, 30),
        Color.MakeArgb(255, 30, 30, 30),
        Color.MakeArgb(255, 0, 0, 30),
        Color.MakeArgb(255, 0, 30, 0),
        Color.MakeArgb(255, 30, 0, 0),
        Color.MakeArgb(255, 30, 30, 0),
        Color.MakeArgb(255, 30, 0, 30),
        Color.MakeArgb(255, 192, 192, 192),
        Color.MakeArgb(255, 0, 0, 0)
    };

    public DgnSettings ReadHeader()
    {

        // Rewinding lets ReadHeader follow earlier reads. New settings replace any earlier ones,
        // so the origin starts out unset again.
        this.stream.Position = this.startPosition;
        this.settings = this.DetectSettings(true);
        return this.settings;
    }

    public bool IsDgnFile()
    {
        this.stream.Position = this.startPosition;
        // Passing false makes detection return null instead of throwing when neither layout
        // matches.
        return this.DetectSettings(false) != null;
    }

    public DgnImage LoadImage()
    {
        // ReadHeader throws ImageLoadException when no layout is recognised, so no image is built
        // from such a stream.
        this.ReadHeader();
        if (this.settings.GetFileVersion() == ZenviNor.FileFormats.Dgn.DgnFileVersion.V8)
        {
            var treeElements = this.ReadTreeElements();
            return new DgnImage(this.settings, treeElements);
        }

        // After detection the stream sits at the start position, so sequential reading begins with
        // the first element.
        var elements = this.ReadElements();
        return new DgnImage(this.settings, elements);
    }

    private List<DgnElementBase> ReadTreeElements()
    {
        // The tree store is loaded again here, separately from the probe made during detection. If
        // it is null, this method returns null and LoadImage passes that null list to DgnImage.
        var store = DgnTreeBuilder.Load(this.stream);
        if (store == null)
            return null;

        // The element reader collects root elements from the loaded document's indexed map.
        var document = DgnTreeLoader.LoadDocument(this.stream, store);
        return this.elementReader.CollectRootElements(document.GetIndexedMap());
    }

    public static string GetVersionLabel()
    {
        var format = DgnFileVersion.V7;
        string first = format.ToString();
        // The label is the two version names joined by a separator taken from the resource table.
        string separator = ResourceStrings2.GetString(-923333588);
        format = DgnFileVersion.V8;
        return first + separator + format.ToString();
    }

    private DgnSettings DetectSettings(bool a)
    {
        // The four-byte signature check runs first. The tree load is attempted only when that
        // check fails, and each probe rewinds the stream when it fails.
        var image = DetectV7();
        if (image == null)
            image = DetectV8();

        // With a set to true, an unrecognised stream raises ImageLoadException; with false, the
        // null goes back to IsDgnFile.
        if (image == null & a)
            throw new ImageLoadException(ResourceStrings2.GetString(-923276984));
        return image;
    }

    private DgnSettings DetectV8()
    {
        // Loading the whole tree is itself the V8 test: a null store means the stream is not in
        // that layout.
        if (DgnTreeBuilder.Load(this.stream) == null)
        {
            this.stream.Position = this.startPosition;
            return null;
        }

        // The successful probe also rewinds, so the later tree load in ReadTreeElements starts
        // from the same position.
        this.stream.Position = this.startPosition;
        var image = new DgnSettings();
        image.SetFileVersion(DgnFileVersion.V8);
        image.SetEnabled(true);
        image.SetExtraData(new int[1]);
        return image;
    }

    private DgnSettings DetectV7()
    {
        byte[] bytes = new byte[4];
        // A stream shorter than four bytes cannot match, so it is rejected after rewinding.
        if (this.stream.Read(bytes, 0, bytes.Length) < bytes.Length)
        {
            this.stream.Position = this.startPosition;
            return null;
        }

        // Bytes 1 to 3 must equal fixed values, while byte 0 may be either 8 or 200. Anything else
        // rejects the stream.
        if ((bytes[0] != 8 && bytes[0] != 200) || bytes[1] != 9 || bytes[2] != 254 || bytes[3] != 2)
        {
            this.stream.Position = this.startPosition;
            return null;
        }

        // Stepping back four bytes lands on the start position, because detection rewound there
        // before reading.
        this.stream.Seek(-bytes.Length, SeekOrigin.Current);
        var image = new DgnSettings();
        image.SetFileVersion(DgnFileVersion.V7);
        // Only a first byte of 200 sets the Enabled flag, which ReadNextElement passes on to every
        // element read.
        image.SetEnabled(bytes[0] == 200);
        return image;
    }

    private List<DgnElementBase> ReadElements()
    {
        var elements = new List<DgnElementBase>();
        // The element reader returns null at the end of the data, which ends the loop.
        for (DgnElementBase element; (element = this.ReadNextElement()) != null;)
            elements.Add(element);
        return elements;
    }

    private DgnElementBase ReadNextElement()
    {
        // This needs the settings from ReadHeader, and the Enabled flag fixed during detection is
        // passed to each read.
        var element = this.elementReader.ReadElement(this.stream, this.settings.GetEnabled());
        var rootElement = element as DgnRootElement;
        if (rootElement != null)
        {
            // Only the first root element sets scale, origin and units. Later root elements change
            // nothing, because the origin is no longer null.
            if (this.settings.GetOrigin() == null)
            {
                this.settings.SetScaleFactor(rootElement.Scale);
                this.settings.SetOrigin(rootElement.OriginPoint);
                this.settings.SetUnitType(rootElement.UnitType);
            }
        }

        // Initialization also runs for the final null element, which it ignores.
        this.InitializeElement(element);
        return element;
    }

    private void InitializeElement(DgnElementBase a)
    {
        // A palette element replaces the stored palette, so only elements read after it resolve
        // their colors through it.
        var d = a as DgnColorPalette;
        if (d != null)
            this.settings.SetExtraData(d.GetPalette());

        if (a != null)
        {
            // Elements read before any root element receive the scale and origin the settings hold
            // at that moment, with the origin still null.
            a.SetOrigin(this.settings.GetScaleFactor(), this.settings.GetOrigin());

            if (a.Metadata.HasColorIndex())
            {
                // With no palette stored, the default palette is stored and used from then on. For
                // example, with no palette element and a color index of 3, SetLayer receives
                // DefaultPalette[3]. An index at or above the palette length leaves SetLayer
                // uncalled.
                this.settings.SetExtraData(this.settings.GetExtraData() ?? DefaultPalette);
                if (a.Metadata.GetColorIndex() < this.settings.GetExtraData().Length)
                    a.SetLayer(this.settings.GetExtraData()[a.Metadata.GetColorIndex()]);
            }
        }

        // Children of a cell header are initialized after the header, and recursively, so nested
        // cells get the same origin and color handling.
        if (a is DgnCellHeaderElement)
        {
            foreach (DgnDrawableEntityBase element in ((DgnCellHeaderElement)a).Childs)
                this.InitializeElement(element);
        }
    }
}
