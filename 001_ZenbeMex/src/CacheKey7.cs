/// <summary>
/// Immutable composite cache key over a source, a target, a kind, a scope and an optional label,
/// with value equality across all five so equal keys find the same cache entry.
/// </summary>
internal sealed class CacheKey7
{
	private readonly ReferenceTarget source;

	private readonly ParagraphLayoutKey target;

	private readonly IDocumentSource4 scope;

	private readonly IRenderOption kind;

	private readonly string label;

	/// <summary>
	/// Leaves the label null, and such a key matches only other keys whose label is also null.
	/// </summary>
	internal CacheKey7(ReferenceTarget source, ParagraphLayoutKey target, IRenderOption kind, IDocumentSource4 scope)
		: this(source, target, kind, scope, null)
	{
	}

	internal CacheKey7(ReferenceTarget source, ParagraphLayoutKey target, IRenderOption kind, IDocumentSource4 scope, string label)
	{
		this.source = source;
		this.target = target;
		this.kind = kind;
		this.scope = scope;
		this.label = label;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		// Requires the exact type, so only another CacheKey7 can match. Fields are compared with
		// object.Equals, so two nulls match.
		if (obj.GetType() != typeof(CacheKey7))
		{
			return false;
		}
		CacheKey7 other = (CacheKey7)obj;
		if (object.Equals(other.GetSource(), GetSource()) && object.Equals(other.GetTarget(), GetTarget()) && object.Equals(other.GetKind(), GetKind()) && object.Equals(other.GetScope(), GetScope()))
		{
			// Labels compare with string ==, by character value rather than by reference.
			return other.GetLabel() == GetLabel();
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Folds the five field hashes with multiply-by-397 and XOR in the order Equals checks
		// them, counting null as 0, so keys equal under Equals hash alike.
		int hash = (((GetSource() != null) ? GetSource().GetHashCode() : 0) * 397) ^ ((GetTarget() != null) ? GetTarget().GetHashCode() : 0);
		hash = (hash * 397) ^ ((GetKind() != null) ? GetKind().GetHashCode() : 0);
		hash = (hash * 397) ^ ((GetScope() != null) ? GetScope().GetHashCode() : 0);
		return (hash * 397) ^ ((GetLabel() != null) ? GetLabel().GetHashCode() : 0);
	}

	internal ReferenceTarget GetSource()
	{
		return source;
	}

	internal ParagraphLayoutKey GetTarget()
	{
		return target;
	}

	internal IDocumentSource4 GetScope()
	{
		return scope;
	}

	internal IRenderOption GetKind()
	{
		return kind;
	}

	internal string GetLabel()
	{
		return label;
	}
}
