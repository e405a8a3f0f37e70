/// <summary>
/// Index 1 matches initialized settings and index 0 matches uninitialized ones; any other index
/// never matches.
/// </summary>
internal sealed class FlagEvaluator : IndexedElementBase
{
public override bool Matches(DisplaySettings a){
if(GetIndex()==1&&a.IsInitialized()){return true;}
if(GetIndex()!=0){return false;}
return !a.IsInitialized();
}
}
