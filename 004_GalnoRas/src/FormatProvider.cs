/*
 * Builds the processor sequences of a conversion pipeline that turns each presentation file type
 * into image file types other than ImageFileType.ExcludedTargetTypes.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

	internal sealed class FormatProvider : ConversionPipeline3
	{
		public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<PresentationFileType>(), FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes));

		/// <summary>
		/// Iterator: each enumeration creates new processors in the order yielded, and
		/// GetConverterSettings() is called again for each processor that takes it.
		/// </summary>
		protected override IEnumerable<IConvertProcessor> GetTargets()
		{
			yield return new MetadataCleaner();
			yield return new TiffResolutionConverter();
			yield return new DocumentPageTrimmer(GetConverterSettings());
			yield return new CommentStripper();
			yield return new WatermarkConverter();
		}

		protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
		{
			yield return new ImageConversionHandler(GetConverterSettings());
			yield return new ImageConversionStep(GetConverterSettings());
		}

		/// <summary>
		/// InputStep comes first and FinalizeStep last, with routing, rotation and page-range steps
		/// between them.
		/// </summary>
		protected override IEnumerable<IConvertProcessor> GetItems()
		{
			yield return new InputStep();
			yield return new ConversionHandlerRouter();
			yield return new PageRotationConverter();
			yield return new TrialPageRangeConverter(GetConverterSettings());
			yield return new FinalizeStep();
		}
	}
