/*
 * Extends a file cache key with a GridBox. Equality requires the same runtime type, base equality
 * through IsSameAs and equal resources. The hash mixes the base hash with the resource's hash.
 */
using System;
internal sealed class ResourceReference : FileCacheKey
{
	private GridBox resource;
	internal GridBox GetResource()
	{
		return this.resource;
	}

	internal void SetResource(GridBox value)
	{
		resource = value;
	}

	protected bool IsSameResource(ResourceReference other)
	{
		if (!this.IsSameAs(other))
		{
			return false;
		}
		return System.Object.Equals(this.resource, other.resource);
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
		if (obj.GetType() != this.GetType())
		{
			return false;
		}
		return this.IsSameResource((ResourceReference)obj);
	}

	public override int GetHashCode()
	{
		// A null resource contributes 0, which leaves the result as the base hash times 397.
		int hash = base.GetHashCode() * 397;
		int resourceHash;
		if (this.resource != null)
		{
			resourceHash = this.resource.GetHashCode();
		}
		else
		{
			resourceHash = 0;
		}
		return hash ^ resourceHash;
	}
}
