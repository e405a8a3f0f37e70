/// <summary>
/// Exposes ten boolean flags of a keyed store, each as a getter and setter pair bound to one fixed
/// integer key. Setters pass the boxed bool to IKeyedStore.Set, and getters go through the private
/// GetValue helper, which asks the store's Contains for that key and casts the result to bool.
/// </summary>
internal sealed class ShapeFlagAccessor
{
	/// <summary>
	/// The store is held by reference, so changes made here are visible to every other holder of
	/// the same store.
	/// </summary>
	private readonly IKeyedStore store;

	internal ShapeFlagAccessor(IKeyedStore store)
	{
		this.store = store;
	}

	public bool Flag126() => (bool)GetValue(126);

	public void Flag126(bool value)
	{
		SetValue(126, value);
	}

	public bool Flag120() => (bool)GetValue(120);

	public void Flag120(bool value)
	{
		SetValue(120, value);
	}

	public bool Flag123() => (bool)GetValue(123);

	public void Flag123(bool value)
	{
		SetValue(123, value);
	}

	public bool Flag127() => (bool)GetValue(127);

	public void Flag127(bool value)
	{
		SetValue(127, value);
	}

	public bool Flag121() => (bool)GetValue(121);

	public void Flag121(bool value)
	{
		SetValue(121, value);
	}

	public bool Flag119() => (bool)GetValue(119);

	public void Flag119(bool value)
	{
		SetValue(119, value);
	}

	public bool Flag122() => (bool)GetValue(122);

	public void Flag122(bool value)
	{
		SetValue(122, value);
	}

	public bool Flag828() => (bool)GetValue(828);

	public void Flag828(bool value)
	{
		SetValue(828, value);
	}

	public bool Flag125() => (bool)GetValue(125);

	public void Flag125(bool value)
	{
		SetValue(125, value);
	}

	public bool Flag124() => (bool)GetValue(124);

	public void Flag124(bool value)
	{
		SetValue(124, value);
	}

	private object GetValue(int key) => store.Contains(key);

	private void SetValue(int key, object value)
	{
		store.Set(key, value);
	}
}
