/*
 * Groups four related values, one of them a list of DataBindingState records, with typed getters
 * and setters. Private object-typed wrappers forward to the typed accessors, casting on the way
 * in. Nothing initializes the fields, so every getter returns null until the matching setter has
 * run. Values are stored by reference and never copied.
 */
using System.Collections.Generic;

internal sealed class DxfEntityData : ElementContainer
{
    private khj primaryData;
    private System.Collections.Generic.List<DataBindingState> records;
    private Descriptor2 secondaryData;
    private ObjectProperties extraData;

    public khj GetPrimaryData()
    {
        return this.primaryData;
    }

    public void SetPrimaryData(khj value)
    {
        this.primaryData = value;
    }

    /// <summary>
    /// Returns the stored list instance itself, so changes a caller makes to it change this
    /// object's records.
    /// </summary>
    public System.Collections.Generic.List<DataBindingState> GetRecords()
    {
        return this.records;
    }

    public void SetRecords(System.Collections.Generic.List<DataBindingState> value)
    {
        this.records = value;
    }

    public Descriptor2 GetSecondaryData()
    {
        return this.secondaryData;
    }

    public void SetSecondaryData(Descriptor2 value)
    {
        this.secondaryData = value;
    }

    public ObjectProperties GetExtraData()
    {
        return this.extraData;
    }

    public void SetExtraData(ObjectProperties value)
    {
        this.extraData = value;
    }

    private object GetPrimaryDataObject()
    {
        return this.primaryData;
    }

    /// <summary>
    /// Uses a direct cast: a value of another type throws InvalidCastException, while null passes
    /// through and clears the field.
    /// </summary>
    private void SetPrimaryDataObject(object value)
    {
        this.SetPrimaryData((khj)value);
    }

    private object GetRecordsObject()
    {
        return this.records;
    }

    private void SetRecordsObject(object value)
    {
        this.SetRecords((System.Collections.Generic.List<DataBindingState>)value);
    }

    private object GetSecondaryDataObject()
    {
        return this.secondaryData;
    }

    private void SetSecondaryDataObject(object value)
    {
        this.SetSecondaryData((Descriptor2)value);
    }

    private object GetExtraDataObject()
    {
        return this.extraData;
    }

    private void SetExtraDataObject(object value)
    {
        this.SetExtraData((ObjectProperties)value);
    }
}
