/*
 * Sets up a conversion pipeline from spreadsheet file types to presentation file types by giving
 * the base class three processor sequences.
 */
using GalnoRas.Conversion.FileTypes;using System;using System.Collections.Generic;
/// <summary>
/// Pairs spreadsheet types, less ExcludedSourceTypes, with presentation types, less
/// ExcludedTargetTypes.
/// </summary>
internal sealed class FileTypeProvider:ConversionPipeline3{public static readonly System.Collections.Generic.IEnumerable<ConversionPair>Conversions=ConversionPair.CreateSecondaryPairs(FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedSourceTypes),FileType.CreateExcludingEnumerable<PresentationFileType>(PresentationFileType.ExcludedTargetTypes));
/// <summary>
/// Yields new instances on each enumeration, with the converter first and the page setup processor
/// second.
/// </summary>
protected override IEnumerable<IConvertProcessor> GetTargets(){yield return new SpreadsheetConverter2();yield return new WorksheetPageSetupProcessor();}
/// <summary>
/// The iterator reads GetConverterSettings lazily when enumerated, whereas GetItems calls
/// ConversionBuilder.apta at once.
/// </summary>
protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518(){yield return new DocumentPageTrimmer(GetConverterSettings());yield return new CommentStripper();yield return new ConverterSettingsHolder3(GetConverterSettings());}protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems(){return(ConversionBuilder.apta(GetConverterSettings()));}}
