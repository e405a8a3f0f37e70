/// <summary>
/// Record that keeps one ConfigValue alongside what RecordBase2 holds, and counts it in equality
/// and hashing.
/// </summary>
internal sealed class ConfigurableItem : RecordBase2
{
    private ConfigValue config;


    internal ConfigurableItem(ReadContext context)
        : base(context)
    {
    }

    internal ConfigValue Config()
    {
        return this.config;
    }

    internal void SetConfig(ConfigValue value)
    {
        this.config = value;
    }

    protected bool IsEqualTo(ConfigurableItem other)
    {
        // Equal when the base parts match and the configs match by object.Equals, so two null
        // configs count as equal.
        return base.IsEqualTo((ReadContext)other) && object.Equals(this.config, other.config);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        // Requires the exact same runtime type, not just a compatible one.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((ConfigurableItem)obj);
    }

    public override int GetHashCode()
    {
        // Combines the base hash with the config hash using the 397 multiplier; a null config
        // contributes 0.
        return base.GetHashCode() * 397 ^ ((this.config != null) ? this.config.GetHashCode() : 0);
    }
}
