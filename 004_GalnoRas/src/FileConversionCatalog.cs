/*
 * Pairs Xml and Json sources with the spreadsheet file types outside
 * SpreadsheetFileType.ExcludedTargetTypes, and gives the base pipeline processors that all share
 * GetConverterSettings().
 */
using System.Collections.Generic;using GalnoRas.Conversion.FileTypes;

	internal sealed class FileConversionCatalog:ConversionPipeline3
	{
	public static readonly IEnumerable<ConversionPair>Conversions=ConversionPair.CreatePrimaryPairs(new FileType[]{WebFileType.Xml,WebFileType.Json},
FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes));
	/// <summary>
	/// As iterator methods, these build new processors each time they are enumerated.
	/// </summary>
	protected override IEnumerable<IConvertProcessor>GetTargets(){
		yield return new QuavaLioptionsResolver(GetConverterSettings());}
	protected override IEnumerable<IConvertProcessor>__ne7d2620a3cade0dce58de518(){
		yield return new DocumentPageTrimmer(GetConverterSettings());}
	protected override IEnumerable<IConvertProcessor>GetItems(){
		return ConverterPipelines.CreateConverters(GetConverterSettings());}
	}
