/*
 * Record of two optional counts, a list of sample values, an optional minimum and maximum, a style
 * item and a data set. Each field has a typed getter and setter with no validation, so the minimum
 * is not checked against the maximum and the counts are not checked against the sample list. A
 * private object-typed getter and setter pair wraps each typed pair by boxing or casting the
 * value.
 */
using System;
using System.Collections.Generic;

internal sealed class NumericRecord2:ComponentBase2 {
    /// <summary>
    /// A null here means the count is unset, as distinct from zero.
    /// </summary>
    private System.Nullable<int> firstCount;
    private System.Nullable<int> secondCount;
    /// <summary>
    /// The list reference is stored as given; it may be null, and changes made through it are seen
    /// by every holder.
    /// </summary>
    private System.Collections.Generic.List<double> samples;
    private System.Nullable<double> minimum;
    private System.Nullable<double> maximum;
    private NumericValueItem styleInfo;
    private CountEnabledHolder dataSet;
    public System.Nullable<int> GetFirstCount() {
        return firstCount;
    }
    public void SetFirstCount(System.Nullable<int> value) {
        firstCount=value;
    }
    public System.Nullable<int> GetSecondCount() {
        return secondCount;
    }
    public void SetSecondCount(System.Nullable<int> value) {
        secondCount=value;
    }
    public System.Collections.Generic.List<double> GetSamples() {
        return samples;
    }
    public void SetSamples(System.Collections.Generic.List<double> value) {
        samples=value;
    }
    public System.Nullable<double> GetMinimum() {
        return minimum;
    }
    public void SetMinimum(System.Nullable<double> value) {
        minimum=value;
    }
    public System.Nullable<double> GetMaximum() {
        return maximum;
    }
    public void SetMaximum(System.Nullable<double> value) {
        maximum=value;
    }
    public NumericValueItem GetStyleInfo() {
        return styleInfo;
    }
    public void SetStyleInfo(NumericValueItem value) {
        styleInfo=value;
    }
    public CountEnabledHolder GetDataSet() {
        return dataSet;
    }
    public void SetDataSet(CountEnabledHolder value) {
        dataSet=value;
    }
    /// <summary>
    /// An unset count boxes to null rather than to a boxed zero.
    /// </summary>
    private System.Object GetFirstCountValue() {
        return GetFirstCount();
    }
    /// <summary>
    /// Casting null yields an unset count. A boxed int converts normally, while a boxed value of
    /// any other type, such as a long, throws InvalidCastException.
    /// </summary>
    private void SetFirstCountValue(System.Object value) {
        SetFirstCount((System.Nullable<int>)value);
    }
    private System.Object GetSecondCountValue() {
        return GetSecondCount();
    }
    private void SetSecondCountValue(System.Object value) {
        SetSecondCount((System.Nullable<int>)value);
    }
    private System.Object GetSamplesValue() {
        return GetSamples();
    }
    /// <summary>
    /// Any object that is not a List of double throws InvalidCastException; null is accepted and
    /// clears the list.
    /// </summary>
    private void SetSamplesValue(System.Object value) {
        SetSamples((System.Collections.Generic.List<double>)value);
    }
    private System.Object GetMinimumValue() {
        return GetMinimum();
    }
    private void SetMinimumValue(System.Object value) {
        // Follows the same cast rules as the count setters: null clears the value, and a boxed
        // value that is not a double, such as a float, throws.
        SetMinimum((System.Nullable<double>)value);
    }
    private System.Object GetMaximumValue() {
        return GetMaximum();
    }
    private void SetMaximumValue(System.Object value) {
        SetMaximum((System.Nullable<double>)value);
    }
    private System.Object GetStyleInfoValue() {
        return GetStyleInfo();
    }
    private void SetStyleInfoValue(System.Object value) {
        SetStyleInfo((NumericValueItem)value);
    }
    private System.Object GetDataSetValue() {
        return GetDataSet();
    }
    private void SetDataSetValue(System.Object value) {
        SetDataSet((CountEnabledHolder)value);
    }
}
