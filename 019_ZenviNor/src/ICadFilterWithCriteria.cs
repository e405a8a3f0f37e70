/// <summary>
/// Data provider that tests a CadRasterImage2 against an ImageBase and yields its result as an
/// IExporter.
/// </summary>
internal interface ICadFilterWithCriteria : IDataProvider
{
	bool Matches(CadRasterImage2 p0, ImageBase p1);

	IExporter GetFilterResult();
}
