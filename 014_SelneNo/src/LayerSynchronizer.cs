/*
 * Keeps a GradientBrush3 descriptor in step with a NamedGroupRecord through PsdDescriptorWriter.
 * Any change on the descriptor calls Reset, which writes its colors back to the stored source. The
 * source is unset until ApplyState stores it. SetLayer swaps in a new descriptor and moves the
 * change handler, so only the current descriptor notifies. RenderPixels draws nothing, and
 * GetCount reports one.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using Aspose.Rendering;

[LabelAttribute]
internal sealed class LayerSynchronizer : RasterImageProcessor {
  private NamedGroupRecord source;

  private GradientBrush3 descriptor;

  public LayerSynchronizer() {
    descriptor = new GradientBrush3();
    descriptor.AddChangedHandler(OnDescriptorChanged);
  }

  private void OnDescriptorChanged(object sender, EventArgs e) {
    Reset();
  }

  public override void RenderPixels(int[] pixels, Rectangle bounds, int stride, BlendMode blendMode, PsdLayer layer) {
  }

  public override ObservableItem GetLayer() {
    return descriptor;
  }

  public override void SetLayer(ObservableItem item) {
    // Rejects null and any item that is not a GradientBrush3 before detaching the old handler, so
    // a failed call leaves the current descriptor wired.
    if (item == null || !(item is GradientBrush3)) {
      throw new PsdFormatException2(StringTable.GetString(1522736213));
    }
    descriptor.RemoveChangedHandler(OnDescriptorChanged);
    descriptor = (GradientBrush3) item;
    descriptor.AddChangedHandler(OnDescriptorChanged);
  }

  public override void ApplyState(WmfObjectBase state) {
    source = (NamedGroupRecord) state;
    PsdDescriptorWriter.ApplyDescriptorRecords(descriptor, state);
  }

  public override void SetSource(NamedGroupRecord group) {
    // The children are copied into a list so descriptor records can be added, then stored back as
    // a new array.
    List<WmfObjectBase> children = new List<WmfObjectBase>(group.GetChildren());
    PsdDescriptorWriter.AddDescriptorRecords(descriptor, children);
    group.SetChildren(children.ToArray());
  }

  public override void Reset() {
    PsdDescriptorWriter.WriteDescriptorColors(descriptor, source);
  }

  public override int GetCount() {
    return 1;
  }
}
