/*
 * Holds one mutable value, which Json.NET serializes as the box's only opt-in member; ToString
 * throws when a reference-type value is null.
 */
using Newtonsoft.Json;
using System;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ComparableBox<T> where T : IComparable<T>, IEquatable<T>
{
    [JsonProperty]
    private T value;

    public ComparableBox(T initialValue) { SetValue(initialValue); }

    public T GetValue() { return value; }
    public void SetValue(T newValue) => value = newValue;

    public override string ToString() => this.GetValue().ToString();
}
