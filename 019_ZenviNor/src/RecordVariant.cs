/// <summary>
/// Nine variants with implicit values 0 to 8 in declared order.
/// </summary>
internal enum RecordVariant
{
	Variant0,
	Variant1,
	Variant2,
	Variant3,
	Variant4,
	Variant5,
	Variant6,
	Variant7,
	Variant8
}
