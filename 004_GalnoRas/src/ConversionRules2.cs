/*
 * Declares which spreadsheet source types may be converted to which PDF target types, each side
 * minus its own exclusion list. It also supplies a fixed, ordered chain of processors for the
 * pipeline that runs those conversions.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRules2 : ConversionPipeline3
{
   public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedTargetTypes));

   protected override IEnumerable<IConvertProcessor> GetTargets()
   {
      // Yields nothing, so this rule set contributes no target processors of its own.
      yield break;
   }

   /// <summary>
   /// The processors are yielded lazily and in this order: convert, page setup, page trimming,
   /// comment stripping, then the adapter.
   /// </summary>
   protected override IEnumerable<IConvertProcessor> CreateProcessors()
   {
      {
         yield return new SpreadsheetConverter2();
      }
      {
         yield return new WorksheetPageSetupProcessor();
      }
      {
         yield return new DocumentPageTrimmer(this.GetConverterSettings());
      }
      {
         yield return new CommentStripper();
      }
      {
         yield return new ConverterAdapter(this.GetConverterSettings());
      }
   }

   protected override IEnumerable<IConvertProcessor> GetItems()
   {
      return ConverterPipeline.CreateSteps(GetConverterSettings());
   }
}
