using System;
using System.Collections.Generic;

/// <summary>
/// Base class for entities that hold a set of named properties.
/// </summary>
internal abstract class PropertyEntity
{
    readonly Dictionary<string, object> _properties;

    string _id;
    CommandContext _jp2Image;
    ConfigBundle _context;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyEntity"/> class.
    /// </summary>
    /// <param name="id">The identifier of the instance.</param>
    /// <param name="context">The shared context.</param>
    protected PropertyEntity(string id, ConfigBundle context) : this(context)
    {
        if (string.IsNullOrEmpty(id))
        {
            throw new ArgumentException("Value cannot be null or empty.");
        }

        // set new instance
        SetName(id);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyEntity"/> class.
    /// </summary>
    /// <param name="image">The source of the entity.</param>
    /// <param name="context">The shared context.</param>
    /// <param name="init">True to init values by defaults.</param>
    protected PropertyEntity(CommandContext image, ConfigBundle context, bool init) : this(context)
    {
        if (image == null)
        {
            throw new ArgumentNullException("Jpeg2000Image cannot be null.");
        }

        // initialize
        SetSource(image);

        // set default values
        if (init)
        {
            InitializeParameters();
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyEntity"/> class.
    /// </summary>
    /// <param name="context">The shared context.</param>
    /// <exception cref="ArgumentNullException">The context is null.</exception>
    private PropertyEntity(ConfigBundle context)
    {
        if (context == null)
        {
            throw new ArgumentNullException("Properties context cannot be null.");
        }

        _properties = CreatePropertyStore();

        SetOwner(context);
    }

    /// <summary>
    /// Gets the unique identifier of the object.
    /// </summary>
    public string Name()
    {
        return _id;
    }

    /// <summary>
    /// Sets the value returned by <see cref="Name"/>.
    /// </summary>
    private void SetName(string value)
    {
        _id = value;
    }

    /// <summary>
    /// Gets the source for which the entity is initialized. 
    /// </summary>
    public CommandContext Source()
    {
        return _jp2Image;
    }
    
    /// <summary>
    /// Sets the value returned by <see cref="Source"/>.
    /// </summary>
    private void SetSource(CommandContext value)
    {
        _jp2Image = value;
    }

    /// <summary>
    /// Gets the shared context.
    /// </summary>
    protected ConfigBundle Owner()
    {
        return _context;
    }

    /// <summary>
    /// Sets the value returned by <see cref="Owner"/>.
    /// </summary>
    private void SetOwner(ConfigBundle value)
    {
        _context = value;
    }

    /// <summary>
    /// Creates the store for all properties.
    /// </summary>
    protected virtual Dictionary<string, object> CreatePropertyStore()
    {
        return new Dictionary<string, object>();
    }

    protected void ClearProperties()
    {
        _properties.Clear();
    }

    /// <summary>
    /// Sets the value of the passed parameter.
    /// </summary>
    /// <param name="name">The field name for a specific parameter.</param>
    /// <param name="value">The value to be set up.</param>
    protected void SetProperty(string name, object value)
    {
        object valueInDictionary;
        if (!(_properties.TryGetValue(name, out valueInDictionary) && Equals(valueInDictionary, value)))
        {
            Owner().GetTagInfo().bqyz(new InvalidOptionException(Name(), name, value));
            _properties[name] = value;
        }
    }
    
    /// <summary>
    /// Gets the value of the passed parameter.
    /// </summary>
    /// <param name="name">The field name for specific parameter with value.</param>
    protected T GetProperty<T>(string name)
    {
        object result;

        if(!_properties.TryGetValue(name, out result))
        {
            return default(T);
        }

        return (T)result;
    }

    /// <summary>
    /// Creates a child entity bound to this object.
    /// </summary>
    /// <typeparam name="TEntity">The type of the entity.</typeparam>
    /// <param name="accessor">The unique name of the entity.</param>
    /// <param name="saveInTransaction">The flag passed to the created entity.</param>
    /// <param name="parameters">The parameters to be bound with the entity.</param>
    protected TEntity CreateChildEntity<TEntity>(string accessor, bool saveInTransaction, object[] parameters) where TEntity : PropertyEntity
    {
        TemplatedException parsedAccessor = new TemplatedException(Name(), accessor, parameters);
        
        return (TEntity)Activator.CreateInstance(typeof(TEntity), new object[] { parsedAccessor, Owner(), saveInTransaction });
    }

    /// <summary>
    /// Reports an accessor with its parameters to the shared context.
    /// </summary>
    /// <param name="accessor">The accessor unique name.</param>
    /// <param name="parameters">The parameters to be bound with the accessor.</param>
    protected void RaiseEvent(string accessor, object[] parameters)
    {
        Owner().GetTagInfo().bqyz(new TemplatedException(Name(), accessor, parameters));
    }

    /// <summary>
    /// Initializes the identifier from the settings and reports the source.
    /// </summary>
    private void InitializeParameters()
    {
        SetName(Owner().GetSettings().cgvl());

        Owner().GetTagInfo().bqyz(new NamedSourceException(Name(), Source()));
    }
}
