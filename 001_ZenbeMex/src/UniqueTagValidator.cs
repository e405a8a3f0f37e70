/// <summary>
/// Reports a duplicate when an entry at another index has a non-empty list whose first EUj tag
/// value is ordinally equal to this item's tag value. Throws if the item holds no EUj.
/// </summary>
internal sealed class UniqueTagValidator:fUB{public UniqueTagValidator(GUz owner):base(owner){}protected override
bool fUBiFB(RUj item,int index){EUj tag=item.v()as EUj;if(tag==null){throw new
System.Exception(YFP.O(-745721540));}string tagValue=tag.v();for(int i=0;i<this.t().Count
;i++){if(this.t()[i].O().n().Count>0){EUj otherTag=kUt.d<RUj>(this.t()[i].O())?.v
()as EUj;if(otherTag!=null&&index!=i&&string.Equals(tagValue,otherTag.v(),System.StringComparison
.Ordinal)){return true;}}}return false;}}
