/*
 * Base for codecs that convert a source color format into 32-bit ARGB pixels. The constructor sets
 * up a color transform between the source stream and a second embedded stream. Clip encodes pixels
 * through the subclass, runs them through that transform into a three-component buffer and packs
 * the result back into the int array. Dispose returns both containers to the shared ImageCache.
 */
using System;
using System.IO;

internal abstract partial class RasterImageCodec : IClippable, IDisposable
  {
    private readonly ZenviNor.StreamContainer sourceContainer;
    private readonly ZenviNor.StreamContainer targetContainer;
    private bool isOpen;

    protected abstract ColorValue GetSourceFormat();

    protected abstract byte[] EncodePixels(int[] pixels);

    protected abstract bool IsValidStream(Stream stream);

    protected RasterImageCodec(Stream a, EntityAppearance b, ZenviNor.Rectangle c, bool g)
    {
      // IsValidStream is called from this base constructor, so it runs before any derived
      // constructor body. When the stream is null or rejected, the codec stays closed and its
      // containers stay null.
      this.SetOpen(a != null && this.IsValidStream(a));
      if (!this.IsOpen())
        return;
      Stream targetStream = EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream;
      this.cmel = new ColorTransformBase2();
      object tag = null;
      if (b != null)
        tag = b.GetTag();
      this.cmel.Configure(c.Width, c.Height, c.Width * this.GetSourceFormat().GetComponentCount(), null, this.GetSourceFormat(), c, null, ColorValue.GetBgrTriple(), c.Width * ColorValue.GetBgrTriple().GetComponentCount(), default (ColorConverter3), null, null, 0, tag);
      this.sourceContainer = new ZenviNor.StreamContainer(a);
      this.targetContainer = new ZenviNor.StreamContainer(targetStream);
      bool sourceIsCmyk = this.GetSourceFormat() == ColorValue.GetCmykDefault();
      bool targetIsCmyk = this.GetSourceFormat() == ColorValue.GetCmykDefault();
      this.cmel.Initialize(this.sourceContainer, this.targetContainer, sourceIsCmyk, targetIsCmyk);
      this.cmel.SetCacheEnabled(g);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsOpen()
    {
      return this.isOpen;
    }

    private void SetOpen(bool a)
    {
      this.isOpen = a;
    }

    public void Clip(int[] a, ZenviNor.Rectangle b)
    {
      try
      {
        byte[] encoded = this.EncodePixels(a);
        byte[] converted = new byte[a.Length * ColorValue.GetBgrTriple().GetComponentCount()];
        this.cmel.WriteRegion(b, encoded, 0, converted, 0);
        this.ConvertRgbToArgb(a, converted, ColorValue.GetBgrTriple().GetComponentCount());
      }
      catch
      {
        // Any failure marks the codec closed before the exception is rethrown, so IsOpen then
        // reports false.
        this.SetOpen(false);
        throw;
      }
    }

    public void Dispose()
    {
      // A codec that never opened has no containers to release.
      if (this.sourceContainer == null)
        return;
      ImageCache cache = (ImageCache) ImageCache.GetInstance();
      cache.ReleaseContainer(this.sourceContainer);
      cache.ReleaseContainer(this.targetContainer);
    }

    protected virtual void ConvertRgbToArgb(int[] a, byte[] b, int c)
    {
      // Each pixel gets alpha 0xFF and takes three bytes from index * c into bits 16, 8 and 0,
      // e.g. bytes 10, 20, 30 give 0xFF0A141E.
      for (int index = 0; index < a.Length; ++index)
        a[index] = -16777216 | (int) b[index * c] << 16 | (int) b[index * c + 1] << 8 | (int) b[index * c + 2];
    }
  }
