/// <summary>
/// IFC type that yields its value as a double.
/// </summary>
internal interface IIfcNumericType : ZenviNor.FileFormats.Ifc.IIfcType
{
	double GetNumericValue();
}
