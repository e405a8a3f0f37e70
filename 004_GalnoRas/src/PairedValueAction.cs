/// <summary>
/// Sets a body path on execution and restores the previous one on rollback.
/// </summary>
internal sealed class PairedValueAction : OperationBase
{
	private readonly CacheEntryStore store;
	private readonly string newValue;
	private readonly string oldValue;
	/// <summary>
	/// The value to restore is passed in here rather than read from the store on execute, so it
	/// must be captured beforehand.
	/// </summary>
	public PairedValueAction( CacheEntryStore a, string b, string c ) {
		this.store = a;
		this.newValue = b;
		this.oldValue = c;
	}
	protected override void DoExecute(  ) {
		this.store.SetBodyPath( this.newValue );
	}
	protected override void DoRollback(  ) {
		this.store.SetBodyPath( this.oldValue );
	}
}
