/// <summary>
/// Abstract CAD entity implementing several interfaces. Its only own state is a fill CadPoint,
/// created new in the constructor.
/// </summary>
[Label]abstract class ScriptableElement : CadEntity, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter {

  public ScriptableElement() {
    SetFill(new CadPoint());
  }

  CadPoint fill;

  [System.Runtime.CompilerServices.SpecialName]public CadPoint GetFill() {
    return fill;
  }

  [System.Runtime.CompilerServices.SpecialName]public void SetFill(CadPoint value) {
    fill = value;
  }

}
