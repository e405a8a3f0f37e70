/*
 * Holds a sized font, a scale and an array of code-point runs, and derives two values from them: a
 * total measure that sums each run's weights against the font's units-per-em and size, and the
 * runs' text joined together.
 */
#pragma warning disable 102, 108, 162, 219, 414, 649, 693, 1635, 1718


internal sealed class AnnotatedPage
{
    private readonly SizedFont page;
    private readonly float scale;
    private readonly CodePointRun[] annotations;
    public AnnotatedPage(SizedFont page, CodePointRun[] annotations, float scale)
    {
      this.page = page;
      this.annotations = annotations;
      this.scale = scale;
    }
    public SizedFont Page()
    { return page; }
    

    public float Scale()
    { return scale; }
    

    public CodePointRun[] Annotations()
    { return annotations; }
    

    /// <summary>
    /// Sums each run's SumWeights result, so an empty array gives 0; the stored scale is not
    /// applied here.
    /// </summary>
    public float TotalMeasure()
    {
      float total = 0.0f;
      foreach (CodePointRun run in Annotations())
        total += run.SumWeights(Page().GetFontFile().UnitsPerEm(), Page().GetFontSize());
      return total;
    }
    

    public string JoinedLabels()
    { return CodePointRun.ConcatText(Annotations()); }
    
}
