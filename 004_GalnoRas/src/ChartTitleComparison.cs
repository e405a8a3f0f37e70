/*
 * Wraps an Aspose.Slides chart title as a comparison node. At construction it records the title's
 * bounds and a style object built from the title, empty child and style-change lists, and one
 * ParagraphComparisonItem per paragraph of the overriding text frame. Text and key both come from
 * that frame's text, and are null when the title has no such frame. The remaining members get and
 * set fields that the comparison base works on.
 */
using Aspose.Slides.Charts;
using System;
using System.Collections.Generic;
using System.Drawing;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class ChartTitleComparison : LabelBase {
  private readonly IChartTitle chartTitle;

  private List<ComparisonNode3> children;

  private RectangleF bounds;

  private ChartTitleStyle styleTarget;

  private List<StyleChangeInfo> styleChanges;

  private ChangeType changeType;

  internal ChartTitleComparison(IChartTitle chartTitle) {
    WriteStyleChanges(new List<StyleChangeInfo>());
    this.chartTitle = chartTitle;
    WriteStyleTarget(new GalnoRas.Comparison.Slides.Styles.ComparisonChartTitleStyle(chartTitle));
    WriteChildren(new List<ComparisonNode3>());
    // The bounds hold the title's position and size at construction; a later move or resize of the
    // title does not change them.
    WriteBounds(new RectangleF(chartTitle.X, chartTitle.Y, chartTitle.Width, chartTitle.Height));
    LoadParagraphs();
  }

  internal sealed override List<ComparisonNode3> ReadChildren() {
    return children;
  }

  internal sealed override void WriteChildren(List<ComparisonNode3> value) {
    children = value;
  }

  internal sealed override RectangleF ReadBounds() {
    return bounds;
  }

  internal sealed override void WriteBounds(RectangleF value) {
    bounds = value;
  }

  internal sealed override ChartTitleStyle ReadStyleTarget() {
    return styleTarget;
  }

  internal sealed override void WriteStyleTarget(ChartTitleStyle value) {
    styleTarget = value;
  }

  internal sealed override List<StyleChangeInfo> ReadStyleChanges() {
    return styleChanges;
  }

  internal sealed override void WriteStyleChanges(List<StyleChangeInfo> value) {
    styleChanges = value;
  }

  public override string GetDisplayText() {
    return "ChartTitle";
  }

  internal override ChangeType ReadChangeType() {
    return changeType;
  }

  internal override void WriteChangeType(ChangeType value) {
    changeType = value;
  }

  /// <summary>
  /// Returns null when the title has no overriding text frame. GetKey passes this value through, so
  /// a node's key can be null.
  /// </summary>
  internal sealed override string Text() {
    if (chartTitle.TextFrameForOverriding != null) {
      return chartTitle.TextFrameForOverriding.Text;
    }

    return null;
  }

  /// <summary>
  /// Writes straight into the overriding text frame, so that frame must exist when this is called.
  /// </summary>
  internal sealed override void SetText2(string value) {
    chartTitle.TextFrameForOverriding.Text = value;
  }

  /// <summary>
  /// Paragraphs are added only when an overriding text frame exists, one item per paragraph, in the
  /// frame's order.
  /// </summary>
  private void LoadParagraphs() {
    if (chartTitle.TextFrameForOverriding != null) {
      foreach (Aspose.Slides.IParagraph item in chartTitle.TextFrameForOverriding.Paragraphs) {
        childNodes.Add(new ParagraphComparisonItem(item));
      }
    }
  }

  /// <summary>
  /// Appends to the list that ReadChildren returns, which is the children field set at construction
  /// or by WriteChildren.
  /// </summary>
  internal override void AttachChild(ComparisonNode3 child) {
    ReadChildren().Add(child);
  }

  internal override object ReadSource() {
    return chartTitle;
  }

  /// <summary>
  /// The key is the title's text, so two titles with the same text share a key.
  /// </summary>
  internal override string GetKey() {
    return Text();
  }
}
