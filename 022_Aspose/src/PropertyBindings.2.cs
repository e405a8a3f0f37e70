/*
 * Exposes four fields (a model, a list of models, a list of indices and an index) as named
 * bindings. The constructor adds one BindingDescriptor per field to the inherited adhe collection.
 * Each descriptor pairs a getter and a setter delegate with the declared value type and a decoded
 * name. Reads and writes through a descriptor go to this object's current field values.
 */
using System;
using System.Collections.Generic;

sealed class PropertyBindings : SettingsBase
{
    #region ctor

    #region ctor1
    public PropertyBindings()
    {
        {
            // Each registration sits in its own block so the local names can be reused. The
            // delegates are bound to this instance, so later reads return whatever the field holds
            // at that time.
            Provider<object> objectValue = GetModelValue;
            Action<object> objectValueSetter = SetModelValue;
            adhe.Add(new BindingDescriptor(objectValue, objectValueSetter, typeof(SettingsRegistration), new string[] { StringTable.DecodeString(2109639857) }));
        }
        {
            Provider<object> objectValue = GetModelsValue;
            Action<object> objectValueSetter = SetModelsValue;
            adhe.Add(new BindingDescriptor(objectValue, objectValueSetter, typeof(System.Collections.Generic.List<SettingsRegistration>), new string[] { StringTable.DecodeString(2109650917) }));
        }
        {
            Provider<object> objectValue = GetIndicesValue;
            Action<object> objectValueSetter = SetIndicesValue;
            adhe.Add(new BindingDescriptor(objectValue, objectValueSetter, typeof(System.Collections.Generic.List<int>), new string[] { StringTable.DecodeString(2109639850) }));
        }
        {
            Provider<object> objectValue = GetIndexValue;
            Action<object> objectValueSetter = SetIndexValue;
            adhe.Add(new BindingDescriptor(objectValue, objectValueSetter, typeof(int), new string[] { StringTable.DecodeString(2109639903) }));
        }
    }
    #endregion

    #endregion

    #region properties

    #region ctor1

    #region model
    private SettingsRegistration model = default(SettingsRegistration);

    public SettingsRegistration Model()
    {
        return model;
    }

    public void Model(SettingsRegistration a)
    {
        model = a;
    }
    #endregion

    #region models
    private System.Collections.Generic.List<SettingsRegistration> models = default(System.Collections.Generic.List<SettingsRegistration>);

    public System.Collections.Generic.List<SettingsRegistration> Models()
    {
        return models;
    }

    /// <summary>
    /// This overload sets models; overload resolution picks it over the other Indices setter by the
    /// list's element type.
    /// </summary>
    public void Indices(System.Collections.Generic.List<SettingsRegistration> a)
    {
        models = a;
    }
    #endregion

    #region indices
    private System.Collections.Generic.List<int> indices = default(System.Collections.Generic.List<int>);

    public System.Collections.Generic.List<int> Indices()
    {
        return indices;
    }

    public void Indices(System.Collections.Generic.List<int> a)
    {
        indices = a;
    }
    #endregion

    #region index
    private int index = default(int);

    public int Index()
    {
        return index;
    }

    public void Index(int a)
    {
        index = a;
    }
    #endregion
    #endregion

    #endregion

    #region methods

    #region me6
    private object GetModelValue()
    {
        return Model();
    }
    #endregion

    #region me7
    private void SetModelValue(object a)
    {
        Model((SettingsRegistration)a);
    }
    #endregion

    #region me8
    private object GetModelsValue()
    {
        return Models();
    }
    #endregion

    #region me9
    private void SetModelsValue(object a)
    {
        // Casting to List<SettingsRegistration> makes this call reach the overload that sets
        // models, not indices. A value of another type throws InvalidCastException.
        Indices((System.Collections.Generic.List<SettingsRegistration>)a);
    }
    #endregion

    #region me10
    private object GetIndicesValue()
    {
        return Indices();
    }
    #endregion

    #region me11
    private void SetIndicesValue(object a)
    {
        Indices((System.Collections.Generic.List<int>)a);
    }
    #endregion

    #region me12
    private object GetIndexValue()
    {
        return Index();
    }
    #endregion

    #region me13
    private void SetIndexValue(object a)
    {
        // Unboxing needs a boxed int exactly: null throws NullReferenceException, and a boxed long
        // throws InvalidCastException.
        Index((int)a);
    }
    #endregion

    #endregion
}
