/// <summary>
/// Node that reports its structured content type as DropDownList.
/// </summary>
internal sealed class DropDownSdtNode : stu
{
  public DropDownSdtNode()
  {
  }

  internal override ZenbeMex.Markup.SdtType SdtType()
  {
    return ZenbeMex.Markup.SdtType.DropDownList;
  }
}
