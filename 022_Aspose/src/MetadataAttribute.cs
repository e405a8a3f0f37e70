/*
 * Attribute applied at most once to a class, struct or interface. It carries a configuration
 * source and three optional settings. Each setting is kept in a nullable field, so code can tell
 * whether the setter was ever called. The public getters hide that difference by returning the
 * type's default value.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false)]
internal sealed class MetadataAttribute : ConfigurationAttribute
{
    /// <summary>
    /// Exposed through the Source property and set by the ConfigSource constructor; the other
    /// constructors leave it at its default.
    /// </summary>
    private ConfigSource source;

    internal fno? modeValue;

    internal emv? levelValue;

    internal av? scopeValue;

    public MetadataAttribute()
    {

    }

    public MetadataAttribute(ConfigSource source)
    {
        this.Source = source;
    }

    /// <summary>
    /// Passes the message to the ConfigurationAttribute base; no settings are initialised.
    /// </summary>
    public MetadataAttribute(string message)
        : base(message)
    {

    }

    public ConfigSource Source
    {
        get
        {
            return this.source;
        }

        set
        {
            this.source = value;
        }
    }

    public ModeKind Mode2
    {
        get
        {
            // Returns the default value when the setter has never run, because the backing field
            // is still null.
            return this.modeValue.GetValueOrDefault();
        }

        set
        {
            this.modeValue = new ModeKind?(value);
        }
    }

    public ImageCategory Scope
    {
        get
        {
            return this.scopeValue.GetValueOrDefault();
        }

        set
        {
            this.scopeValue = new ImageCategory?(value);
        }
    }

    public AnchorPoint Level
    {
        get
        {
            return this.levelValue.GetValueOrDefault();
        }

        set
        {
            this.levelValue = new AnchorPoint?(value);
        }
    }
}
