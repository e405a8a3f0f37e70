/// <summary>
/// Implementers receive a PropertyMap, an integer key and a boxed value through OnNotify.
/// </summary>
internal interface AttributeSetterBase
{
	void OnNotify(PropertyMap map, int key, object value);
}
