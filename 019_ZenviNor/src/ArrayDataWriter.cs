/// <summary>
/// Copies a brush state's color entries, as ARGB ints, into the referenced palette's index array
/// starting at the state's version offset, stopping once that offset reaches the palette's color
/// count.
/// </summary>
internal sealed class ArrayDataWriter : ArrayWriterBase
{
  internal override void Apply(FileCacheKey key, DeviceContext context)
  {
    BrushState state = (BrushState)key;
    PaletteData palette = context.GetObjectTable().GetObject(state.GetId()) as PaletteData;
    if (palette != null)
    {
      int[] indices = palette.GetIndices();
      for (int i = 0; i < state.GetStride(); i++)
      {
        if ((long)state.GetVersion() + i >= palette.GetColors().Length)
        {
          break;
        }
        indices[(long)state.GetVersion() + i] = state.GetEntries()[i].ToArgb();
      }
      palette.SetIndices(indices);
    }
  }
}
