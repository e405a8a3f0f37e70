/// <summary>
/// Serializable CDR graphic object that adds one serialized LayerIndex, which reads -1 until set.
/// </summary>
[Configuration(FormatKind.Serializable)]internal sealed class LayerIndexedObject : SelneNo.FileFormats.Cdr.Objects.CdrGraphicObject {

  int layerIndex = -1;

  public LayerIndexedObject():base() {
  }

  [Serialized]public int LayerIndex {
  get {
    return layerIndex;
  }

  set {
    layerIndex = value;
  }
  }

}
