/// <summary>
/// Merges, bottom up, runs of adjacent child containers that share the same non-empty value for one
/// attribute key. Children are processed first. Each run longer than one then goes through
/// RemoveMergeValue. The value is next set on the parent itself, when the run covers every child of
/// a nested container, or else on a new wrapper that aqoq builds around the run. The scan then
/// resumes just after that wrapper. One extra pass past the last child uses an empty value so that
/// the final run is closed too.
/// </summary>
internal static class NodeTextMerger {
internal static void Merge(ContainerNode d) {
Merge(d,false);
}
static void Merge(ContainerNode d,bool isNested) {
foreach(Node4 child in d.ejhj()) {
var container=child as ContainerNode;
if(container!=null)
Merge(container,true);
}
string currentValue=string.Empty;
int start=0;
int count=0;
for(int index=0; index<=d.ejhj().aqor(); index++)
{
var value=((index<d.ejhj().aqor())?GetMergeValue(d.ejhj()[index]):string.Empty);
if(value!=currentValue)
{
if(currentValue!=string.Empty&&count>1)
{
RemoveMergeValue(d.ejhj(),start,count);
if((start==0&&count==d.ejhj().aqor())&isNested)
{
d.ejhk().ceuc(StringTable.cgza(1247079222));
d.ejhk().ceuc(new AttributeNode(StringTable.cgza(1247079222),currentValue));
}
else
{
WrapRange(d.ejhj(),start,count,currentValue);
index=(start+1);
}
}
start=index;
count=1;
currentValue=value;
}
else
{
count++;
}
}
}
static string GetMergeValue(Node4 d) {
var container=d as ContainerNode;
if(container==null)
return string.Empty;
return ((AttributeSource)container).agtp(StringTable.cgza(1247079222),string.Empty);
}
private static void WrapRange(cly d,int start,int count,string value) {
d.aqoq(StringTable.cgza(1247103157),start,count).ejhk().ceuc(new AttributeNode(StringTable.cgza(1247079222),value));
}
private static void RemoveMergeValue(cly d,int start,int count) {
for(int offset=0; offset<count; offset++)
{
var container=d[start+offset] as ContainerNode;
if(container!=null&&container.ejhn()!=z.Group)
container.ejhk().ceuc(StringTable.cgza(1247079222));
}
}
}
