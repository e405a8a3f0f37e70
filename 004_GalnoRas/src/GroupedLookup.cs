using System.Collections;

/// <summary> Component for flattening one-to-many relationship into key-collection pairs.
///     <para>Uses the cache value of each item to construct keys.</para>
///     <para>Maintains original ordering of annotations.</para>
/// </summary>
internal sealed class GroupedLookup
{
    #region Private Fields
    /// <summary>Flatteded key-collection pairs.</summary>
    private readonly IDictionary itemsByKey = EnvironmentHelpers.NewHashtable();
    /// <summary>List of all annotations.</summary>
    private readonly IList allItems;
    #endregion

    #region Construstors

    /// <summary><see cref="GroupedLookup"/> class instance creation constructor.</summary>
    /// <param name="annotations">Annotations what will be flatteded.</param>
    public GroupedLookup(ICollection annotations)
    {
        // Every element must be a ResourceBase3, or the cast throws. Items with equal keys share
        // one list, kept in input order.
        foreach (ResourceBase3 annotation in annotations)
        {
            // Grouping depends on how SerializedBytes implements Equals and GetHashCode as a
            // hashtable key.
            SerializedBytes key = annotation.GetCache();

            var values = (IList)itemsByKey[key];
            if (values == null)
            {
                // A list is created only when its first item arrives, so a stored list is never
                // empty and GetFirst can always read index 0.
                itemsByKey[key] = values = EnvironmentHelpers.NewListWithCapacity(1);
            }

            values.Add(annotation);
        }

        // Holds every item, duplicates included, in the original order, whatever their keys.
        allItems = EnvironmentHelpers.ListFromCollection(annotations);
    }
    #endregion

    #region Public Properties
    /// <summary>Returns single value that matches specified key (actually returns the first element of 1:m relation).</summary>
    public ResourceBase3 this[SerializedBytes key] => GetFirst(key);

    #endregion

    #region Public Methods
    /// <summary>Returns single value that matches specified key (actually returns the first element of 1:m relation).</summary>
    public ResourceBase3 GetFirst(SerializedBytes key)
    {
        // Returns the earliest item added for the key, or null when the key is unknown.
        var values = (IList)itemsByKey[key];
        if (values != null)
        {
            return (ResourceBase3)values[0];
        }

        return null;
    }

    /// <summary>Gets count of all annotations used in flattening (equals to count of all M values in 1:M).</summary>
    public int GetTotalCount()
    {
        return this.allItems.Count;
    }

    /// <summary>Returns collection of all annotations involved in 1:M construction.</summary>
    public ICollection GetAll()
    {
        return EnvironmentHelpers.ListFromCollection(this.allItems);
    }

    /// <summary>Returns Many-collection that matches specified key.</summary>
    public ICollection GetValuesFor(SerializedBytes key)
    {
        // An unknown key gives an empty list, never null.
        var values = (IList)itemsByKey[key];
        if (values != null)
        {
            return EnvironmentHelpers.ListFromCollection(values);
        }

        return EnvironmentHelpers.NewList();
    }
    #endregion
}
