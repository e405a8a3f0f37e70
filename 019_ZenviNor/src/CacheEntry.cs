/// <summary>
/// Holds two dozen values of mixed kinds behind plain get/set pairs and gives the object value
/// equality over all of them. Setters store what they are given with no checks, so nulls and any
/// numbers are accepted. Equals first demands the exact same runtime type, then EqualsCore asks the
/// base IsSameAs and compares every field. GetHashCode folds the base hash and each field in the
/// same declaration order. A new field should be added to both EqualsCore and GetHashCode so that
/// equal entries keep equal hashes.
/// </summary>
internal sealed class CacheEntry : ImageOptionsBase2
{
    private GridBox key;

    private int priority;

    private int size;

    private int frequency;

    private int recency;

    private ColorKey2 cacheValue;

    private int expiry;

    private int sliding;

    private AffineMatrix2 dependency;

    private PackedColor5 options;

    /// <summary>
    /// This and the other uint fields are compared as unsigned values but cast to int for hashing;
    /// under unchecked the cast keeps the bits, so 0xFFFFFFFF hashes as -1.
    /// </summary>
    private uint createdTicks;

    private uint accessedTicks;

    private uint expiresTicks;

    private uint lastTicks;

    private uint version;

    private int weight;

    private int limit;

    private DibColorUsage policy;

    private uint tag;

    private uint mark;

    private uint stamp;

    private uint seal;

    private ImageBlock onEvict;

    private ImageBlock onChange;

    internal GridBox GetKey()
    {
        GridBox result = key;
        return result;
    }

    internal void SetKey(GridBox newValue)
    {
        key = newValue;
    }

    internal int GetPriority()
    {
        int result = priority;
        return result;
    }

    internal void SetPriority(int newValue)
    {
        priority = newValue;
    }

    internal int GetSize()
    {
        int result = size;
        return result;
    }

    internal void SetSize(int newValue)
    {
        size = newValue;
    }

    internal int GetFrequency()
    {
        int result = frequency;
        return result;
    }

    internal void SetFrequency(int newValue)
    {
        frequency = newValue;
    }

    internal int GetRecency()
    {
        int result = recency;
        return result;
    }

    internal void SetRecency(int newValue)
    {
        recency = newValue;
    }

    internal ColorKey2 GetValue()
    {
        ColorKey2 result = cacheValue;
        return result;
    }

    internal void SetValue(ColorKey2 newValue)
    {
        cacheValue = newValue;
    }

    internal int GetExpiry()
    {
        int result = expiry;
        return result;
    }

    internal void SetExpiry(int newValue)
    {
        expiry = newValue;
    }

    internal int GetSliding()
    {
        int result = sliding;
        return result;
    }

    internal void SetSliding(int newValue)
    {
        sliding = newValue;
    }

    internal AffineMatrix2 GetDependency()
    {
        AffineMatrix2 result = dependency;
        return result;
    }

    internal void SetDependency(AffineMatrix2 newValue)
    {
        dependency = newValue;
    }

    internal PackedColor5 GetOptions()
    {
        PackedColor5 result = options;
        return result;
    }

    internal void SetOptions(PackedColor5 newValue)
    {
        options = newValue;
    }

    internal uint GetCreatedTicks()
    {
        uint result = createdTicks;
        return result;
    }

    internal void SetCreatedTicks(uint newValue)
    {
        createdTicks = newValue;
    }

    internal uint GetAccessedTicks()
    {
        uint result = accessedTicks;
        return result;
    }

    internal void SetAccessedTicks(uint newValue)
    {
        accessedTicks = newValue;
    }

    internal uint GetExpiresTicks()
    {
        uint result = expiresTicks;
        return result;
    }

    internal void SetExpiresTicks(uint newValue)
    {
        expiresTicks = newValue;
    }

    internal uint GetLastTicks()
    {
        uint result = lastTicks;
        return result;
    }

    internal void SetLastTicks(uint newValue)
    {
        lastTicks = newValue;
    }

    internal uint GetVersion()
    {
        uint result = version;
        return result;
    }

    internal void SetVersion(uint newValue)
    {
        version = newValue;
    }

    internal int GetWeight()
    {
        int result = weight;
        return result;
    }

    internal void SetWeight(int newValue)
    {
        weight = newValue;
    }

    internal int GetLimit()
    {
        int result = limit;
        return result;
    }

    internal void SetLimit(int newValue)
    {
        limit = newValue;
    }

    internal DibColorUsage GetPolicy()
    {
        DibColorUsage result = policy;
        return result;
    }

    internal void SetPolicy(DibColorUsage newValue)
    {
        policy = newValue;
    }

    internal uint GetTag()
    {
        uint result = tag;
        return result;
    }

    internal void SetTag(uint newValue)
    {
        tag = newValue;
    }

    internal uint GetMark()
    {
        uint result = mark;
        return result;
    }

    internal void SetMark(uint newValue)
    {
        mark = newValue;
    }

    internal uint GetStamp()
    {
        uint result = stamp;
        return result;
    }

    internal void SetStamp(uint newValue)
    {
        stamp = newValue;
    }

    internal uint GetSeal()
    {
        uint result = seal;
        return result;
    }

    internal void SetSeal(uint newValue)
    {
        seal = newValue;
    }

    internal ImageBlock GetOnEvict()
    {
        ImageBlock result = onEvict;
        return result;
    }

    internal void SetOnEvict(ImageBlock newValue)
    {
        this.onEvict = newValue;
    }

    internal ImageBlock GetOnChange()
    {
        ImageBlock result = onChange;
        return result;
    }

    internal void SetOnChange(ImageBlock newValue)
    {
        this.onChange = newValue;
    }

    protected bool EqualsCore(CacheEntry other)
    {
        // IsSameAs is a base-class check that must pass before any field here is compared, and its
        // result alone can reject the match.
        if (!IsSameAs(other))
        {
            return false;
        }

        // Fields compared with Equals(a, b) go through static object.Equals: two nulls match, one
        // null does not, and otherwise the field's own Equals decides.
        return Equals(key, other.key) && priority == other.priority && size == other.size && frequency == other.frequency && recency == other.recency
               && Equals(cacheValue, other.cacheValue) && expiry == other.expiry && sliding == other.sliding && Equals(dependency, other.dependency) && Equals(options, other.options) && createdTicks == other.createdTicks && accessedTicks == other.accessedTicks && expiresTicks == other.expiresTicks && lastTicks == other.lastTicks
               && version == other.version && weight == other.weight && limit == other.limit && policy == other.policy && tag == other.tag && mark == other.mark && stamp == other.stamp && seal == other.seal && Equals(onEvict, other.onEvict)
               && Equals(onChange, other.onChange);
    }

    public override bool Equals(object obj)
    {
        // A null argument is never equal.
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        // The same reference returns true without the field-by-field compare.
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact runtime type match is required; because the class is sealed, only other
        // CacheEntry objects pass, so the cast below cannot fail.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((CacheEntry)obj);
    }

    public override int GetHashCode()
    {
        // unchecked lets the repeated multiply by 397 wrap around on overflow instead of throwing,
        // even in a checked build.
        unchecked
        {
            // Seeds the hash with the base-class hash before this class's fields are mixed in.
            int hashCode = base.GetHashCode();
            // Each step is hash = hash * 397 XOR field, with null contributing 0: a base hash of 1
            // and a null key give 1 * 397 ^ 0 = 397.
            hashCode = (hashCode * 397) ^ (key != null ? key.GetHashCode() : 0);
            // Because * binds tighter than ^, each a * 397 ^ b means (a * 397) ^ b; continuing the
            // example, priority 2 gives 397 * 397 ^ 2 = 157609 ^ 2 = 157611.
            hashCode = (((((hashCode * 397) ^ priority) * 397 ^ size) * 397 ^ frequency) * 397 ^ recency) * 397 ^ (cacheValue != null ? cacheValue.GetHashCode() : 0);
            // The rest are mixed in declaration order, so swapping two same-typed values such as
            // tag and mark changes the result: each earlier value is multiplied by 397 once more.
            hashCode = (((((((((((((((((hashCode * 397 ^ expiry) * 397 ^ sliding) * 397 ^ (dependency != null ? dependency.GetHashCode() : 0)) * 397 ^ (options != null ? options.GetHashCode() : 0)) * 397 ^ (int)createdTicks) * 397 ^ (int)accessedTicks) * 397 ^ (int)expiresTicks) * 397 ^ (int)lastTicks) * 397 ^ (int)version) * 397 ^ weight) *
                       397 ^ limit) * 397 ^ (int)policy) * 397 ^ (int)tag) * 397 ^ (int)mark) * 397 ^ (int)stamp) * 397 ^ (int)seal) * 397 ^ (onEvict != null ? onEvict.GetHashCode() : 0)) * 397 ^ (onChange != null ? onChange.GetHashCode() : 0);
            return hashCode;
        }
    }
}
