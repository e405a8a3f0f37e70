/*
 * Tracks pen, line and palette state for plotting, on top of the parser's plot-properties base.
 * Most setters store values directly, but cycle is wrapped, pen index is reset, and line cap and
 * line join reject out-of-range values. The palette builders pick a colour index for each entry,
 * look it up with TypeDescriptor3.FindMatch and write its three components into the object
 * returned by GetLineProperties. A stack holds saved StateTransfer objects, and Clone goes through
 * the copy constructor, which copies the fields and vertices but starts with an empty state stack.
 */
using System;
using System.Collections.Generic;

using ZenviNor.FileFormats.Plt.PltParsers;

#nullable disable
internal sealed class PltPlotSettings : PltParser.PltPlotProperties
{
  private int penIndex;
  private int lineCap;
  private int lineJoin;
  private int cycle;
  private Offset2D position;
  private float scale;
  private float offset;
  private int rotation2;
  private int pattern;
  private int shading;
  private int mode;
  private bool penDown;
  private int penColor;
  private bool visible;
  private bool relative;
  private bool clipped;
  private int layer;
  private int weight;
  private int precision;
  private int index;
  private int slot;
  private Stack<StateTransfer> states = new Stack<StateTransfer>();
  private List<ProtocolMessage> vertices = new List<ProtocolMessage>();

  internal PltPlotSettings()
  {
    // Position starts at the X of the point-settings origin with Y at zero; rotation, cycle and
    // pen colour start at -1 and the rest at zero or false.
    Offset2D origin = GetPointSettings().cncg().ffox();
    this.SetPosition(new Offset2D(origin.GetX(), 0.0f));
    this.SetPenColor(-1);
    this.SetLayer(0);
    this.SetWeight(0);
    this.SetPrecision(0);
    this.SetPenIndex(0);
    this.SetPattern(0);
    this.SetLineCap(0);
    // Runs after SetLineCap(0), so the line-cap check in BuildPalette passes, and it builds an
    // 8-entry palette unless auau() is true.
    this.BuildPalette(3);
    this.SetLineJoin(0);
    this.SetRotation2(-1);
    this.SetCycle(-1);
    this.SetRelative(true);
    this.SetClipped(false);
    this.SetShading(0);
    this.SetMode(0);
    this.SetScale(0.0f);
    this.SetOffset(0.0f);
    this.SetPenDown(false);
  }

  internal PltPlotSettings(PltPlotSettings other)
    : base(other)
  {
    this.SetPosition(other.Position());
    this.SetPenColor(other.PenColor());
    this.SetVisible(other.IsVisible2());
    this.SetLayer(other.Layer());
    this.SetWeight(other.Weight());
    this.SetPrecision(other.Precision());
    this.SetPenIndex(other.PenIndex());
    this.SetPattern(other.Pattern());
    this.SetLineCap(other.LineCap());
    this.SetLineJoin(other.LineJoin());
    this.SetRotation2(other.Rotation2());
    this.SetCycle(other.Cycle());
    this.SetRelative(other.IsRelative());
    this.SetClipped(other.IsClipped());
    this.SetShading(other.Shading());
    this.SetMode(other.Mode());
    this.SetScale(other.Scale());
    this.SetOffset(other.Offset());
    this.SetPenDown(other.IsPenDown());
    this.SetIndex(other.Index());
    this.SetSlot(other.Slot());
    // GetVertices returns an array snapshot that is appended to this object's own fresh list, so
    // the original and the copy never share a vertex list.
    this.SetVertices(other.GetVertices());
  }

  internal PltPlotSettings(PltParser.PltPlotProperties properties)
    : base(properties)
  {
    // Uses the same defaults as the parameterless constructor, except that no palette is built.
    Offset2D origin = GetPointSettings().cncg().ffox();
    this.SetPosition(new Offset2D(origin.GetX(), 0.0f));
    this.SetPenColor(-1);
    this.SetLayer(0);
    this.SetWeight(0);
    this.SetPrecision(0);
    this.SetPenIndex(0);
    this.SetPattern(0);
    this.SetLineCap(0);
    this.SetLineJoin(0);
    this.SetRotation2(-1);
    this.SetCycle(-1);
    this.SetRelative(true);
    this.SetClipped(false);
    this.SetShading(0);
    this.SetMode(0);
    this.SetScale(0.0f);
    this.SetOffset(0.0f);
    this.SetPenDown(false);
  }

  internal Offset2D Position() => this.position;

  internal void SetPosition(Offset2D value) => this.position = value;

  internal int VertexCount() => this.vertices.Count;

  /// <summary>
  /// Returns a copy as an array, so callers cannot change the internal list through it.
  /// </summary>
  internal IEnumerable<ProtocolMessage> GetVertices() => this.vertices.ToArray();

  internal void SetVertices(IEnumerable<ProtocolMessage> value)
  {
    // Null replaces the list with an empty one; any other value is appended to the existing
    // entries rather than replacing them.
    if (value == null)
    {
      this.vertices = new List<ProtocolMessage>();
    }
    else
    {
      this.vertices.AddRange(value);
    }
  }

  internal int Cycle() => this.cycle;

  internal void SetCycle(int value)
  {
    // Values above auao() are reduced modulo auao(); with auao() = 8, 19 becomes 3, while 8 itself
    // and negatives such as -1 stay unchanged.
    for (this.cycle = value; this.cycle > this.GetLineProperties().auao(); this.cycle %= this.GetLineProperties().auao())
      ;
  }

  internal float Scale() => this.scale;

  internal void SetScale(float value) => this.scale = value;

  internal float Offset() => this.offset;

  internal void SetOffset(float value) => this.offset = value;

  internal int PenIndex() => this.penIndex;

  internal void SetPenIndex(int value)
  {
    // Values outside 0 to 8 fall back to 0, whereas line cap and line join keep their old value on
    // bad input.
    if (value < 0 || value > 8)
    {
      this.penIndex = 0;
    }
    else
    {
      this.penIndex = value;
    }
  }

  internal int LineCap() => this.lineCap;

  internal void SetLineCap(int value)
  {
    // An out-of-range value is ignored and the previous cap stays in place.
    if (value < 0 || value > 4)
      return;
    this.lineCap = value;
  }

  internal int LineJoin() => this.lineJoin;

  internal void SetLineJoin(int value)
  {
    if (value < 0 || value > 4)
      return;
    this.lineJoin = value;
  }

  internal int Rotation2() => this.rotation2;

  internal void SetRotation2(int value) => this.rotation2 = value;

  internal int Pattern() => this.pattern;

  internal void SetPattern(int value) => this.pattern = value;

  internal int Shading() => this.shading;

  internal void SetShading(int value) => this.shading = value;

  internal int Mode() => this.mode;

  internal void SetMode(int value) => this.mode = value;

  internal bool IsPenDown() => this.penDown;

  internal void SetPenDown(bool value) => this.penDown = value;

  internal int PenColor() => this.penColor;

  internal void SetPenColor(int value) => this.penColor = value;

  internal bool IsVisible2() => this.visible;

  internal void SetVisible(bool value) => this.visible = value;

  internal bool IsRelative() => this.relative;

  internal void SetRelative(bool value) => this.relative = value;

  internal bool IsClipped() => this.clipped;

  internal void SetClipped(bool value) => this.clipped = value;

  internal int Layer() => this.layer;

  internal void SetLayer(int value) => this.layer = value;

  internal int Weight() => this.weight;

  internal void SetWeight(int value) => this.weight = value;

  internal int Precision() => this.precision;

  internal void SetPrecision(int value) => this.precision = value;

  internal int Index() => this.index;

  internal void SetIndex(int value) => this.index = value;

  internal int Slot() => this.slot;

  internal void SetSlot(int value) => this.slot = value;

  /// <summary>
  /// Gives the floor of log2 of auao(); for example, 8 gives 3 and 10 also gives 3.
  /// </summary>
  internal int ComputeBitDepth() => (int) Math.Log((double) this.GetLineProperties().auao(), 2.0);

  internal void BuildPalette(int bits)
  {
    if (this.GetLineProperties().auau())
      return;
    // No palette is built when the line cap is 2 or 3, or when bits lies outside 0 to 8.
    if (this.LineCap() == 2 || this.LineCap() == 3 || bits < 0 || bits > 8)
      return;
    // Zero bits is treated as one, so the smallest palette has 2 entries; bits 3 gives 2^3 = 8
    // entries, and the size is set on the line properties before filling.
    int bitDepth = bits == 0 ? 1 : bits;
    int paletteSize = (int) Math.Pow(2.0, (double) bitDepth);
    this.GetLineProperties().auap(paletteSize);
    for (int entry = 0; entry < paletteSize; ++entry)
    {
      int colorIndex;
      // Maps each entry to a colour index: 1 bit keeps the entry as it is; 2 bits rotate 0..3 to
      // 1, 2, 3, 0; wider depths send 0..6 to 1..7, send 7 to 0, and keep entries from 8 upward as
      // they are.
      if (bitDepth == 1)
      {
        colorIndex = entry;
      }
      else if (bitDepth == 2)
      {
        colorIndex = entry + 1;
        if (colorIndex == 4)
          colorIndex = 0;
      }
      else if (entry < 7)
      {
        colorIndex = entry + 1;
      }
      else
      {
        colorIndex = entry == 7 ? 0 : entry;
      }
      // The looked-up colour's three components become the entry's values.
      TypeDescriptor3 color = TypeDescriptor3.FindMatch(1, colorIndex);
      this.GetLineProperties().auba(entry, (int) color.GetComponentOne(), (int) color.GetComponentTwo(), (int) color.GetComponentThree());
    }
  }

  internal void ResetPaletteEntry(int entry)
  {
    if (this.GetLineProperties().auau())
      return;
    // Layer, weight and precision are written as the entry's three components and then zeroed, so
    // the next entry starts from zero.
    this.GetLineProperties().auba(entry, this.Layer(), this.Weight(), this.Precision());
    this.SetLayer(0);
    this.SetWeight(0);
    this.SetPrecision(0);
  }

  internal StateTransfer PopState()
  {
    // An empty stack yields null; because PushState never stores null, a null result only ever
    // means nothing was saved.
    return this.states.Count > 0 ? this.states.Pop() : null;
  }

  internal void PushState(StateTransfer state)
  {
    if (state == null)
      return;
    this.states.Push(state);
  }

  internal void BuildSpinPalette(int spin)
  {
    // Only spins -4, -3, 1 and 3 pass; 2^|spin| gives 16, 8, 2 and 8 entries.
    if (spin != -4 && spin != -3 && spin != 1 && spin != 3)
      return;
    int bitDepth = Math.Abs(spin);
    int paletteSize = (int) Math.Pow(2.0, (double) bitDepth);
    this.GetLineProperties().auap(paletteSize);
    for (int entry = 0; entry < paletteSize; ++entry)
    {
      int colorIndex;
      switch (spin)
      {
        case -4:
          // For -4, entries come in pairs: 0 and 1 use index 0, 14 and 15 use index 1, and the
          // others use 8 - entry/2, so entries 2 and 3 use 7.
          int half = (int) Math.Floor((double) entry / 2.0);
          colorIndex = half != 7 ? (half != 0 ? 8 - half : 0) : 1;
          break;
        case -3:
          // For -3, the order reverses: 0 stays 0, 7 becomes 1, and the others become 8 - entry,
          // so 1 becomes 7.
          colorIndex = entry == 7 ? 1 : (entry != 0 ? 8 - entry : 0);
          break;
        case 1:
          colorIndex = entry;
          break;
        case 3:
          // For 3, each entry shifts up by one, and 7 wraps to 0.
          colorIndex = entry == 7 ? 0 : entry + 1;
          break;
        default:
          return;
      }
      TypeDescriptor3 color = TypeDescriptor3.FindMatch(1, colorIndex);
      this.GetLineProperties().auba(entry, (int) color.GetComponentOne(), (int) color.GetComponentTwo(), (int) color.GetComponentThree());
    }
    // The flag is set only after every entry is filled; only spin -4 also sets auax.
    this.GetLineProperties().auav(true);
    if (spin != -4)
      return;
    this.GetLineProperties().auax(true);
  }

  /// <summary>
  /// The clone gets its own vertex list and an empty state stack.
  /// </summary>
  internal override PltParser.PltPlotProperties Clone() => new PltPlotSettings(this);
}
