/*
 * Measures text through a renderer, holding syncRoot around every query and settings access so
 * calls on one instance run one at a time. The parameterless constructor builds its own 1×1 image
 * buffer and renderer, which it owns and releases on Dispose; the shared-renderer constructor owns
 * nothing and leaves the buffer null. Before measuring, text for some font families has characters
 * replaced.
 */
using System;
using System.Threading;

internal class TextMeasurer : IDisposable
{
    private bool disposed;

    private RenderBridge renderer;

    private ImageBuffer buffer;

    private RenderState3 format;

    /// <summary>
    /// Only instances that created buffer and renderer dispose them.
    /// </summary>
    private bool ownsResources = true;

    private object syncRoot = new object();

    public TextMeasurer()
    {
        lock (syncRoot)
        {
            buffer = new ImageBuffer(1, 1);
            renderer = ImageFormatDetector.CreateRenderer(buffer.GetBitmap());
            renderer.SetColor(UnitKind.Point);
            ownsResources = true;
            // Settings start as a new state built from the read-only default with
            // MeasureTrailingSpaces added to its flags.
            format = new RenderState3(RenderState3.GetReadOnlyDefault());
            RenderState3 state = format;
            state.SetHandle(state.GetHandle() | TextFlags.MeasureTrailingSpaces);
        }
    }

    /// <summary>
    /// Runs the parameterless constructor first, so buffer and renderer are still created and
    /// owned; only the settings are replaced, which drops the MeasureTrailingSpaces default unless
    /// settings carry it.
    /// </summary>
    public TextMeasurer(RenderState3 settings)
        : this()
    {
        object syncObject = syncRoot;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncObject, ref lockTaken);
            format = settings;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncObject);
            }
        }
    }

    public TextMeasurer(RenderBridge sharedRenderer, RenderState3 settings)
    {
        lock (syncRoot)
        {
            renderer = sharedRenderer;
            format = settings;
            ownsResources = false;
        }
    }

    /// <summary>
    /// Runs once, since later calls return at the disposed check; resources are released under the
    /// lock only when owned, leaving a shared renderer to its owner.
    /// </summary>
    protected virtual void ReleaseResources(bool disposing)
    {
        if (disposed)
        {
            return;
        }
        object syncObject = syncRoot;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncObject, ref lockTaken);
            if (ownsResources)
            {
                ((IDisposable)buffer)?.Dispose();
                buffer = null;
                ((IDisposable)renderer)?.Dispose();
                renderer = null;
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncObject);
            }
        }
        disposed = true;
    }

    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    public FloatPoint Measure(string text, TextFont font)
    {
        object syncObject = syncRoot;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncObject, ref lockTaken);
            NormalizeText(font, ref text);
            return renderer.Query(text, font, Offset2D.cucy, format);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncObject);
            }
        }
    }

    /// <summary>
    /// The TempFileManager lives only through the font load and measurement and is disposed on
    /// return.
    /// </summary>
    public FloatPoint MeasureText(string text, TextFont2 font)
    {
        using (TempFileManager tempFiles = new TempFileManager())
        {
            return Measure(text, FontCache2.LoadFont(font, tempFiles, UnitKind.Point));
        }
    }

    /// <summary>
    /// Uses the settings argument, not the stored ones, and reports through the out values how many
    /// characters and lines fit the layout size.
    /// </summary>
    public FloatPoint MeasureWithLayout(string text, TextFont font, FloatPoint layoutSize, RenderState3 settings, out int charactersFitted, out int linesFilled)
    {
        object syncObject = syncRoot;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncObject, ref lockTaken);
            NormalizeText(font, ref text);
            return renderer.Query(text, font, layoutSize, settings, out charactersFitted, out linesFilled);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncObject);
            }
        }
    }

    public float MeasureCharWidth(char character, TextFont font)
    {
        return Measure(character.ToString(), font).GetX();
    }

    public RenderState3 GetSettings()
    {
        object syncObject = syncRoot;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncObject, ref lockTaken);
            return format;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncObject);
            }
        }
    }

    /// <summary>
    /// When the family name contains a given resource string, four replacements run in order, each
    /// on the previous result; returns whether they ran, which Measure and MeasureWithLayout
    /// ignore.
    /// </summary>
    private static bool NormalizeText(TextFont font, ref string text)
    {
        if (font.GetFamilyName().IndexOf(ResourceStrings2.GetString(-923708369)) != -1)
        {
            text = text.Replace(ResourceStrings2.GetString(-923708363), ResourceStrings2.GetString(-923708356));
            text = text.Replace(ResourceStrings2.GetString(-923708415), ResourceStrings2.GetString(-923708408));
            text = text.Replace(ResourceStrings2.GetString(-923708387), ResourceStrings2.GetString(-923707932));
            text = text.Replace(ResourceStrings2.GetString(-923707927), ResourceStrings2.GetString(-923707920));
            return true;
        }
        return false;
    }
}
