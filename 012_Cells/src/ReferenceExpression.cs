using System;

/// <summary>
/// A reference made of an object identifier and an optional lock, encoded as a sequence with the
/// identifier first.
/// </summary>
internal sealed class ReferenceExpression: SerializableBase
{
    private  readonly ObjectIdentifier	    target;
    private  readonly Asn1Object	    targetLock;

    /// <summary>
	/// Initializes a new instance of the ReferenceExpression class based on the target and the target lock collection.
	/// </summary>
	/// <param name="target">The target.</param>
	/// <param name="targetLockCollection">The target lock collection.</param>
	public ReferenceExpression(ObjectIdentifier target, SerializableBase targetLockCollection)
	{
		if (target == null)
			throw new ArgumentNullException(StringPool.Lookup(-188341123));
		this.target = target;
		if (targetLockCollection != null)
			this.targetLock = targetLockCollection.GetIdentity();
	}

	/// <summary>
	/// Initializes a new instance of the ReferenceExpression class from a set holding the target and, optionally, the target lock collection.
	/// </summary>
	/// <param name="tag">The set that holds the target and target lock collection.</param>
	public ReferenceExpression(ElementSet tag)
	{
		if (tag == null)
			throw new ArgumentNullException(StringPool.Lookup(-188341178));
		
		// Only one or two elements are accepted. Element 0 must be an object identifier, or the
		// cast throws InvalidCastException, and element 1, when present, is the lock.
		if (tag.Count() < 1 || tag.Count() > 2)
			throw new ArgumentException(StringPool.Lookup(-188232360) + tag.Count(), StringPool.Lookup(-188341173));
	    
	    this.target = (ObjectIdentifier)tag[0].GetIdentity();
		if (tag.Count() > 1)
			this.targetLock = tag[1].GetIdentity();
	}

	public static ReferenceExpression GetInstance(object syncLockObject)
	{
        // Null and existing instances are returned unchanged, and a set is parsed. Any other type
        // throws ArgumentException.
        if (syncLockObject == null || syncLockObject is ReferenceExpression) 
            return (ReferenceExpression)syncLockObject;
        if (syncLockObject is ElementSet) 
            return new ReferenceExpression((ElementSet)syncLockObject);
        throw new System.ArgumentException(
            StringPool.Lookup(-188341156) + StreamUtil.GetTypeName(syncLockObject)
            , StringPool.Lookup(-188341232));
	}

	public ObjectIdentifier GetTarget()
	{
	    return this.target;
	}

    public Asn1Object GetTargetLock()
	{
	    return this.targetLock;
	}

	public override Asn1Object GetIdentity()
	{
		// The element order must match what the set constructor reads: the target at index 0, then
		// the lock.
		ElementCollection tag = new ElementCollection(new SerializableBase[]{this.target});
		if (this.targetLock != null)
			tag.AddElements(new SerializableBase[]{this.targetLock});
		return new DerSequence(tag);
	}
}
