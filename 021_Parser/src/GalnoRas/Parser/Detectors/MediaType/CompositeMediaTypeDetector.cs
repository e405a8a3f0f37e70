/*
 * Chains MediaTypeDetector instances and answers each query with the first detector that gives a
 * result. The constructor copies the given detectors into a private list. DetectByContent,
 * DetectByExt and CheckMediaType each walk that list in order and return the first non-null media
 * type, or true on the first match. Default is one shared chain that the static constructor builds
 * once.
 */
namespace GalnoRas.Parser.Detectors.MediaType
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	public sealed class CompositeMediaTypeDetector : MediaTypeDetector
	{
		public static readonly MediaTypeDetector Default;

		readonly List<MediaTypeDetector> detectors;
		/// <summary>
		/// Throws on a null sequence but drops null entries. The sequence is enumerated here, so
		/// later changes to it do not affect this instance.
		/// </summary>
		public CompositeMediaTypeDetector(IEnumerable<MediaTypeDetector> mediaTypeDetectors)
		{
			MediaTypeDetector mediaTypeDetector;

			if (mediaTypeDetectors == null)
			{
				throw new ArgumentNullException("mediaTypeDetectors");
			}

			detectors = new List<MediaTypeDetector>();
			foreach (var item in mediaTypeDetectors)
			{
				if ((mediaTypeDetector = item) == null)
				{
					continue;
				}

				detectors.Add(mediaTypeDetector);
			}
		}

		static CompositeMediaTypeDetector()
		{
			// Array order sets precedence: when several detectors would claim a stream, the
			// earlier one in this array wins.
			Default = new CompositeMediaTypeDetector(new MediaTypeDetector[] { new EmailMediaTypeDetector(), new FictionBookMediaTypeDetector(), new CsvMediaTypeDetector(), new CellsMediaTypeDetector(), new WordsMediaTypeDetector(), new SlidesMediaTypeDetector(), new PdfMediaTypeDetector(), new PersonalStorageMediaTypeDetector(), new EpubMediaTypeDetector(), new ZipMediaTypeDetector(), new ChmMediaTypeDetector(), new NoteMediaTypeDetector() });
		}

		protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
		{
			MediaTypeDetector mediaTypeDetector;
			string result;

			// Each inner call goes through the public Detect, which rewinds the stream, returns
			// null for an empty stream and rewinds again afterwards, so every detector reads from
			// position 0. An exception from any detector leaves this loop and ends the search.
			foreach (var item in detectors)
			{
				if ((mediaTypeDetector = item) == null ||
					(result = mediaTypeDetector.Detect(stream, loadOptions)) == null)
				{
					continue;
				}

				return result;
			}

			return default(string);
		}

		protected override string DetectByExt(string ext)
		{
			MediaTypeDetector mediaTypeDetector;
			string result;

			// ext arrives upper-cased with its dot, such as ".CSV". Path.GetExtension returns that
			// whole string when it is passed as a file name, so inner detectors see the same
			// ".CSV".
			foreach (var item in detectors)
			{
				if ((mediaTypeDetector = item) == null ||
					(result = mediaTypeDetector.Detect(ext)) == null)
				{
					continue;
				}

				return result;
			}

			return default(string);
		}

		protected override bool CheckMediaType(string mediaType)
		{
			MediaTypeDetector mediaTypeDetector;

			foreach (var item in detectors)
			{
				if ((mediaTypeDetector = item) == null ||
					!mediaTypeDetector.Supports(mediaType))
				{
					continue;
				}

				return true;
			}

			return false;
		}
	}
}
