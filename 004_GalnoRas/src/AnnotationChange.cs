/*
 * Wraps an annotation as a comparison change element whose state lives in plain get/set pairs. The
 * annotation constructor does several things: it copies the rectangle, contents, full name and
 * page index, adds formatting only for text annotations, and marks the item NotModified. The
 * parameterless constructor sets just empty style changes, no parent and no formatting, and leaves
 * the rest to the setters. Contents go in as runs through CreateRuns and come back out as one
 * string through JoinedText.
 */
using DraneZo.Annotations;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Pdf.Contracts.Enum;
using GalnoRas.Comparison.Pdf.Styles;
using GalnoRas.Comparison.Result;
using System.Collections.Generic;

internal sealed class AnnotationChange : AlignedItem, ChangeElement
{
  private ChangeType changeType;
  private ShapeStyleBase layout;
  private int depth;
  private StyleChangeInfo[] styleChanges;
  private string caption;
  private ComparisonStateBase formatting;
  private List<string> tags;
  private List<IRecordSet> runs;
  private ComparisonAnnotationType annotationType;
  private AlignedItem parent;

  internal AnnotationChange(DraneZo.Annotations.Annotation a)
  {
    // An empty array rather than null, so GetStyleChanges has something to iterate from the start.
    this.SetStyleChanges(new StyleChangeInfo[0]);
    // Layout is the rectangle's lower-left corner plus its width and height.
    this.SetLayout(new Quad(a.Rect.LLX, a.Rect.LLY, a.Rect.Width, a.Rect.Height));
    // Null contents leave Runs null, which JoinedText turns into an empty string.
    this.Runs(AnnotationChange.CreateRuns(a.Contents));
    this.SetCaption(a.FullName);
    this.SetDepth(a.PageIndex);
    this.Parent(null);
    // Any other annotation kind keeps formatting at its default of null.
    if (a is TextAnnotation)
    {
      this.SetFormatting(new ComparisonAnnotationStyle(a));
    }
    this.SetChangeType(ChangeType.NotModified);
  }

  internal AnnotationChange()
  {
    this.SetStyleChanges(new StyleChangeInfo[0]);
    this.Parent(null);
    this.SetFormatting(null);
  }

  public string GetElementKind() => "Annotation";

  public ChangeType GetChangeType() => this.changeType;

  public void SetChangeType(ChangeType value) => this.changeType = value;

  public ShapeStyleBase GetLayout() => this.layout;

  public void SetLayout(ShapeStyleBase value) => this.layout = value;

  public int GetDepth() => this.depth;

  public void SetDepth(int value) => this.depth = value;

  public StyleChangeInfo[] GetStyleChanges() => this.styleChanges;

  public void SetStyleChanges(StyleChangeInfo[] value) => this.styleChanges = value;

  public string GetCaption() => this.caption;

  public void SetCaption(string value) => this.caption = value;

  public ComparisonStateBase GetFormatting() => this.formatting;

  public void SetFormatting(ComparisonStateBase value) => this.formatting = value;

  public List<string> GetTags() => this.tags;

  public void SetTags(List<string> value) => this.tags = value;

  public List<IRecordSet> Runs() => this.runs;

  public void Runs(List<IRecordSet> value) => this.runs = value;

  public ComparisonAnnotationType AnnotationType() => this.annotationType;

  public void AnnotationType(ComparisonAnnotationType value) => this.annotationType = value;

  /// <summary>
  /// Puts the whole text into one segment of one record, with root Alignment3.Right, inside a
  /// one-element list; null text gives null, not an empty list.
  /// </summary>
  private static List<IRecordSet> CreateRuns(string text)
  {
    if (text != null)
    {
      List<IRecordSet> runList = new List<IRecordSet>();
      IRecordSet record = new ChangeSet();
      record.SetRoot(Alignment3.Right);
      record.Rows().Add(new TextSegmentItem(text));
      runList.Add(record);
      return runList;
    }
    return null;
  }

  public AlignedItem Parent() => this.parent;

  public void Parent(AlignedItem value) => this.parent = value;

  /// <summary>
  /// Concatenates each run's text with one space between neighbours and none after the last, so
  /// runs "a" and "b" give "a b".
  /// </summary>
  public string JoinedText()
  {
    string text = "";
    if (this.Runs() != null)
    {
      for (int index = 0; index < this.Runs().Count; ++index)
      {
        text += this.Runs()[index].GetText();
        if (index < this.Runs().Count - 1)
          text += " ";
      }
    }
    return text;
  }
}
