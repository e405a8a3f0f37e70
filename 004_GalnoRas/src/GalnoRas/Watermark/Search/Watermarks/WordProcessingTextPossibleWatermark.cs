/*
 * Presents a run of word-processing text, found through replacing arguments, as a possible
 * watermark. Its text is read and written through a fragment collection built from those
 * arguments, with this watermark passed to the collection. It reports no position, size or
 * rotation, and removing it empties the fragment collection.
 */
using ZenbeMex.Replacing;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.WordProcessing;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.Watermarks
{
  [ComVisible(false)]
  public class WordProcessingTextPossibleWatermark : PossibleWatermark
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly WordProcessingTextFormattedTextFragmentCollection textFormattedTextFragments;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ContentPart parent;

    internal WordProcessingTextPossibleWatermark(
      ContentPart parent,
      ReplacingArgs replacingArgs)
    {
      this.parent = parent;
      // The collection exists as soon as the object is built, so Text, FormattedTextFragments and
      // Detach can use it right away.
      this.textFormattedTextFragments = new WordProcessingTextFormattedTextFragmentCollection(replacingArgs, (PossibleWatermark) this);
    }

    public override ContentPart Parent => this.parent;

    /// <summary>
    /// All five geometry properties always return 0 points.
    /// </summary>
    public override double Width => 0.0;

    public override double Height => 0.0;

    public override double X => 0.0;

    public override double Y => 0.0;

    public override double RotateAngle => 0.0;

    public override string Text
    {
      // Reading joins the fragments into one string, and writing hands the new string to SetText.
      get => this.FormattedTextFragments.ToText();
      set => this.FormattedTextFragments.SetText(value);
    }

    public override FormattedTextFragmentCollection FormattedTextFragments => (FormattedTextFragmentCollection) this.textFormattedTextFragments;

    public override UnitOfMeasurement UnitOfMeasurement => UnitOfMeasurement.Point;

    internal override void Detach()
    {
      // Detach clears the fragments.
      this.textFormattedTextFragments.Clear();
    }
  }
}
