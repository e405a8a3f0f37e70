/*
 * Carries a label, a list of numbers, an amount and a source TIFF image wrapper as event data,
 * each kept in a plain field with get and set methods.
 */
using System;
using System.Collections.Generic;

internal sealed class PropertyValueArgs : EventArgs
{
    private string _description;
    private List<Double> _dataOffsets;
    private double _dataCount;
    private TiffImageWrapper _image;

    public string GetLabel()
    {
        return this._description;
    }

    public void SetLabel(string value)
    {
        this._description = value;
    }

    public List<Double> GetValues()
    {
        // Returns the stored list itself rather than a copy, so every holder sees changes made
        // through it; it stays null until SetValues is called.
        return this._dataOffsets;
    }

    public void SetValues(List<Double> value)
    {
        this._dataOffsets = value;
    }

    public double GetAmount()
    {
        return this._dataCount;
    }

    public void SetAmount(double value)
    {
        this._dataCount = value;
    }

    public TiffImageWrapper GetSource()
    {
        return this._image;
    }

    public void SetSource(TiffImageWrapper value)
    {
        this._image = value;
    }
}
