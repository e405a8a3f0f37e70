/// <summary>
/// Writes a string from ffxs, then a nullable integer, with 0 written when that integer has no
/// value.
/// </summary>
internal sealed class DefaultsApplier : ResettableWidget {
protected override void WriteExtendedData() {
WriteString(ffxs.gjts);
System.Nullable<int> value = ffxs.gjtt;
__nad87f27a3909a6a8f8c55e35(value.GetValueOrDefault());
}
}
