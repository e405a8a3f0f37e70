/// <summary>
/// Renders a source image cast to PageImage. For each requested page, a new VisitableNode2 receives
/// that page's children in order. Bounds run from (0,0) to the page width and height and always
/// report true. Pen setup is passed to DashPatternHelper.
/// </summary>
internal sealed class ChartSeriesProvider:CadPageRenderer
{
private PageImage GetPageImage()
=>(PageImage)this.GetSourceImage();
protected override ImageFormatKind2 GetPageOrientation()
=>ImageFormatKind2.Itr1;
protected override VisitableNode2 CreatePage(int pageIndex)
{
var page=new VisitableNode2();
for(var i=0;i<this.GetPageImage().GetPages()[pageIndex].ChildCount();i++)page.AddChild(this.GetPageImage().GetPages()[pageIndex][i]);
return page;
}
protected override bool GetPageBounds(int pageIndex,out Vector3D2 min,out Vector3D2 max)
{
min=new Vector3D2(0,0);
max=new Vector3D2(this.GetPageImage().GetPages()[pageIndex].GetWidth(),this.GetPageImage().GetPages()[pageIndex].GetHeight());
return true;
}
internal override void ApplyPenOptions(ZenviNor.ImageOptions.PenOptions penOptions)
{
DashPatternHelper.SetPenOptions(penOptions);
}
}
