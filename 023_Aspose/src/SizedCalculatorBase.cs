/// <summary>
/// Scales a subclass's GetTotalSize by a region's dimensions: GetOffsetFor multiplies by
/// region.c(), and GetSizeFor also multiplies by region.t(). A size of 4 with 10 and 3 gives 40 and
/// 120. The budget is only stored.
/// </summary>
internal abstract class SizedCalculatorBase : IStreamSizer, CoverageBase, IDataSourceHolder {
	private MemoryBudget owner;

	public abstract void ApplyTo(ImageRegion region);

	public abstract ulong GetTotalSize();

	protected SizedCalculatorBase() : base(){
	}

	protected SizedCalculatorBase(MemoryBudget budget) : base(){
		SetOwner(budget);
	}

	public MemoryBudget GetOwner(){
		return owner;
	}

	public void SetOwner(MemoryBudget budget){
		this.owner = budget;
	}

	public ulong GetOffsetFor(ImageRegion region){
		return GetTotalSize() * (ulong)region.c();
	}

	public ulong GetSizeFor(ImageRegion region){
		return GetOffsetFor(region) * (ulong)region.t();
	}
}
