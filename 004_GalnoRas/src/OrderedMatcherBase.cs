/// <summary>
/// A descriptor qualifies only when both the subclass Matches test and bnbw accept it. For
/// ordering, bnbw is checked in both directions, and when neither call decides, the smaller depth
/// comes first.
/// </summary>
internal abstract class OrderedMatcherBase : lhf {
	protected sealed override bool Qualifies(DescriptorBase descriptor) {
		if(!this.Matches(descriptor))
			return false;
		return bnbw(descriptor);
	}
	protected sealed override bool Precedes(DescriptorBase first, DescriptorBase second) {
		if(bnbw(first, second))
			return true;
		if(bnbw(second, first))
			return false;
		return first.GetDepth()<second.GetDepth();
	}
	protected abstract bool Matches(DescriptorBase descriptor);
}
