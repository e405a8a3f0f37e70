/*
 * Record of a text, an optional count and a child record, each with a typed getter and setter that
 * do no checking. Each pair is also wrapped in a private object-typed accessor pair that boxes or
 * casts the value.
 */
using System;

internal sealed class TextValueRecord:ComponentBase2 {
    private System.String text;
    /// <summary>
    /// Null means the count is unset, which differs from a count of zero.
    /// </summary>
    private System.Nullable<int> count;
    private ChildRecord child;
    public System.String GetText() {
        return text;
    }
    public void SetText(System.String value) {
        text=value;
    }
    public System.Nullable<int> GetCount() {
        return count;
    }
    public void SetCount(System.Nullable<int> value) {
        count=value;
    }
    public ChildRecord GetChild() {
        return child;
    }
    public void SetChild(ChildRecord value) {
        child=value;
    }
    private System.Object GetTextValue() {
        return GetText();
    }
    private void SetTextValue(System.Object value) {
        SetText((System.String)value);
    }
    private System.Object GetCountValue() {
        return GetCount();
    }
    /// <summary>
    /// Null clears the count and a boxed int converts; a boxed value of any other type throws
    /// InvalidCastException.
    /// </summary>
    private void SetCountValue(System.Object value) {
        SetCount((System.Nullable<int>)value);
    }
    private System.Object GetChildValue() {
        return GetChild();
    }
    private void SetChildValue(System.Object value) {
        // Null is accepted; any object that is not a ChildRecord throws InvalidCastException.
        SetChild((ChildRecord)value);
    }
}
