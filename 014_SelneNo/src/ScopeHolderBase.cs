/// <summary>
/// Abstract CAD entity base that keeps one Vector3D in a settable field. The constructor starts the
/// field with a new default Vector3D.
/// </summary>
[TagAttribute]
internal abstract class ScopeHolderBase : CadEntity, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
  private Vector3D session;

  public ScopeHolderBase()
    :base()
  {
    SetSession(new Vector3D());
  }

  [System.Runtime.CompilerServices.SpecialName]
  public Vector3D GetSession()
  {
    return this.session;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public void SetSession(Vector3D a)
  {
    this.session = a;
  }
}
