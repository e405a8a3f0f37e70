/// <summary>
/// A cache key made of an id, an owner, x and y offsets, a stride, a format and an options block.
/// Two keys are equal only when their runtime types match, the base IsSameAs check passes and every
/// field matches, with options compared by object.Equals so two nulls count as equal. GetHashCode
/// starts from the base hash and folds in each field by XOR and multiplication by 397 without
/// overflow checks, with null options adding 0, so a new field must go into both methods. Changing
/// a field after the key is stored in a hashed collection changes its hash.
/// </summary>
internal sealed class ResourceKey : CacheKeyBase
{
	private uint primaryId;

	private DibColorUsage owner;

	private uint offsetX;

	private uint offsetY;

	private uint stride;

	private uint format;

	private ImageBlock options;

	internal uint GetPrimaryId()
	{
		return primaryId;
	}

	internal void SetPrimaryId(uint value)
	{
		primaryId = value;
	}

	internal DibColorUsage GetOwner()
	{
		return owner;
	}

	internal void SetOwner(DibColorUsage value)
	{
		owner = value;
	}

	internal uint GetOffsetX()
	{
		return offsetX;
	}

	internal void SetOffsetX(uint value)
	{
		offsetX = value;
	}

	internal uint GetOffsetY()
	{
		return offsetY;
	}

	internal void SetOffsetY(uint value)
	{
		offsetY = value;
	}

	internal uint GetStride()
	{
		return stride;
	}

	internal void SetStride(uint value)
	{
		stride = value;
	}

	internal uint GetFormat()
	{
		return format;
	}

	internal void SetFormat(uint value)
	{
		format = value;
	}

	internal ImageBlock GetOptions()
	{
		return options;
	}

	internal void SetOptions(ImageBlock value)
	{
		options = value;
	}

	protected bool IsEqualTo(ResourceKey other)
	{
		if (!IsSameAs(other))
		{
			return false;
		}
		if (primaryId != other.primaryId)
		{
			return false;
		}
		if (owner == other.owner && offsetX == other.offsetX && offsetY == other.offsetY && stride == other.stride && format == other.format)
		{
			return object.Equals(options, other.options);
		}
		return false;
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
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((ResourceKey)obj);
	}

	public override int GetHashCode()
	{
		unchecked
		{
			int hashCode = base.GetHashCode() * 397;
			hashCode = (hashCode ^ (int)primaryId) * 397;
			hashCode = (((((hashCode ^ (int)owner) * 397 ^ (int)offsetX) * 397 ^ (int)offsetY) * 397 ^ (int)stride) * 397 ^ (int)format) * 397;
			return hashCode ^ ((options == null) ? 0 : options.GetHashCode());
		}
	}
}
