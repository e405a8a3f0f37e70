/// <summary>
/// CadValueBase subtype that only overrides GetTypeKey to return a fixed StringTable entry.
/// </summary>
[Label]internal class FallbackDescriptor: CadValueBase {

  public FallbackDescriptor():base() {
  }

  [System.Runtime.CompilerServices.SpecialName]public override string GetTypeKey() {
    return StringTable.GetString(1522664035);
  }

}
