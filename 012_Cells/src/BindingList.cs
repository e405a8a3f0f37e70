using System.Collections;

/// <summary>
/// Providers are grouped by metadata key in input order. Every element of cons must be a
/// SignatureProvider2, or the foreach cast throws. The collection is enumerated twice.
/// </summary>
internal sealed class BindingList
{
	private readonly IList providers;

	private readonly IDictionary byMetadata = StreamUtil.CreateDictionary();

	public BindingList(ICollection cons)
	{
		foreach (SignatureProvider2 con in cons) {
			SignatureBuffer tn = con.GetMetadata();
			IList list = (IList)byMetadata[tn];
			if (list == null) {
				// Each new key gets a list of capacity 1, which grows when the key repeats.
				byMetadata[tn] = list = StreamUtil.CreateListWithCapacity(1);
			}

			list.Add(con);
		}

		providers = StreamUtil.CopyToList(cons);
	}

	public SignatureProvider2 this[SignatureBuffer key] {
		get {
			return GetProvider(key);
		}
	}

	/// <summary>Returns the first provider for the key or null if there is none.</summary>
	/// <param name='f'>the key</param>
	/// <returns>a matching provider or null</returns>
	public SignatureProvider2 GetProvider(SignatureBuffer f)
	{
		// With duplicate keys, the first provider given wins; null is returned when the key is
		// absent.
		IList g = (IList)byMetadata[f];
		if (g != null) {
			return (SignatureProvider2)g[0];
		}

		return null;
	}

	/// <summary>Returns the number of providers in this list.</summary>
	/// <returns>a count</returns>
	public int GetCount()
	{
		return providers.Count;
	}

	/// <summary>Fetches all the providers in this list.</summary>
	/// <returns>a collection of providers</returns>
	public ICollection GetAll()
	{
		// Returns a copy, so changing it leaves this list untouched.
		return StreamUtil.CopyToList(providers);
	}

	/// <summary>Fetches all providers with the given key.</summary>
	/// <param name='g'>the key</param>
	/// <returns>a collection of providers</returns>
	public ICollection FindAll(SignatureBuffer g)
	{
		IList list = (IList)byMetadata[g];
		if (list != null) {
			return StreamUtil.CopyToList(list);
		}

		// An unknown key gives an empty list, never null.
		return StreamUtil.CreateArrayList();
	}
}
