/// <summary>
/// Advances an offset by adding the step, ignoring data, index and length; constructor arguments go
/// unchanged to the base.
/// </summary>
internal sealed class OffsetAdvancer : AdvancerBase {
public OffsetAdvancer(int first,int second,int third,ImageRegion region):base(first,second,third,region){}
protected override void AdvanceOffset(ref int offset,global::System.Collections.Generic.IList<global::System.Byte> data,int index,int length,int step){
offset=offset+step;
}
}
