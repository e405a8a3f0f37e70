/*
 * Validates its inputs and then hands them to a handler from FileTypeRegistry. Documents are
 * merged by a handler chosen for the output format, and images are joined by a handler chosen for
 * the options' output format. The stream-based overloads first wrap each stream in a SourceItem or
 * ConversionContext3 and then forward to the item-based overloads. Validation runs before a
 * handler is fetched, so bad input throws an ArgumentException or one of its subclasses before any
 * merge or join starts.
 */
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
internal sealed class DocumentJoiner {
	public StreamContext MergeDocuments(List<Stream> streams) {
		List<SourceItem> items;
		items = ToSourceItems(streams);
		return MergeDocuments(items);
	}
	public StreamContext MergeDocuments(List<SourceItem> items) {
		DocumentFormat format;
		// The output format is taken from the first item, so every other item must match it or be
		// a special key accepted by SaveFormatMapper.
		format = items[0].GetFormat();
		return MergeDocumentsAs(items, format);
	}
	public StreamContext MergeDocumentsAs(List<SourceItem> items, DocumentFormat format) {
		ValidateDocuments(items, format);
		Stream result = new FileTypeRegistry().GetDocumentHandler(format).Merge(items, format);
		// The merged stream is rewound before it is returned, so the caller can read it from the
		// start.
		StreamUtilities2.ResetPosition(result);
		return new StreamContext(result, format);
	}
	/// <summary>
	/// The checks run in a fixed order: output format, then a null list, then at least two items.
	/// Then, for each item, they check for a non-empty stream, a matching format and, for Txt and
	/// Garvira, no page numbers. The first failure throws, naming the item's index where one
	/// applies.
	/// </summary>
	private void ValidateDocuments(List<SourceItem> items, DocumentFormat format) {
		if (format == DocumentFormat.Undefined) {
			throw new InvalidEnumArgumentException(string.Format("Output file format not correct: {0}", format));
		}
		if (items == null) {
			throw new ArgumentNullException("documentStreams");
		}
		if (items.Count < 2) {
			throw new ArgumentException("documentStreams collection should contain at least 2 items");
		}
		for (int i = 0; i < items.Count; i++) {
			if (items[i].GetStream().Length <= 0) {
				throw new ArgumentException(string.Format("Document at index {0} in collection has zero length", i));
			}
			if (items[i].GetFormat() != format && !SaveFormatMapper.IsSpecialKey(items[i].GetFormat())) {
				throw new ArgumentException(string.Format("Format {0} of document at index {1} not equal to output format {2}", items[i].GetFormat(), i, format));
			}
			// Txt and Garvira items must not select page numbers.
			if (items[i].GetFormat() == DocumentFormat.Txt || items[i].GetFormat() == DocumentFormat.Garvira) {
				if (items[i].GetPageNumbers().Count > 0) {
					throw new ArgumentException(string.Format("For format '{0}' of document at index {1} not admitted to specify page numbers", items[i].GetFormat(), i));
				}
			}
		}
	}
	private List<SourceItem> ToSourceItems(List<Stream> streams) {
		List<SourceItem> items;
		items = new List<SourceItem>();
		foreach (var stream in streams) {
			items.Add(new SourceItem(stream));
		}
		return items;
	}
	internal ConversionContext3 JoinImageStreams(List<ConversionContext3> items, ImageJoinOptions options) {
		ValidateImages(items, options);
		return new FileTypeRegistry().GetImageHandler(options.GetOutputFormat()).Join(items, options);
	}
	internal ConversionContext3 JoinImageStreams(List<Stream> streams, ImageJoinOptions options) {
		List<ConversionContext3> items;
		items = ToContexts(streams);
		return JoinImageStreams(items, options);
	}
	private List<ConversionContext3> ToContexts(List<Stream> streams) {
		List<ConversionContext3> items;
		items = new List<ConversionContext3>();
		foreach (var stream in streams) {
			items.Add(new ConversionContext3(stream));
		}
		return items;
	}
	private void ValidateImages(List<ConversionContext3> items, ImageJoinOptions options) {
		// Options are checked before the list, so a null options object is reported even when the
		// list is also null.
		ValidateOptions(options);
		if (items == null) {
			throw new ArgumentNullException("joinItems");
		}
		if (items.Count < 2) {
			throw new ArgumentException("Image collection should contain at least 2 items");
		}
		var i = 0;
		while (i < items.Count) {
			ValidateItem(items[i]);
			i++;
		}
	}
	private void ValidateOptions(ImageJoinOptions options) {
		if (options == null) {
			throw new ArgumentNullException("imageJoinOptions");
		}
		if (options.GetOutputFormat() == DocumentFormat.Undefined) {
			throw new InvalidEnumArgumentException(string.Format("Output file format not correct: {0}", options.GetOutputFormat()));
		}
	}
	private void ValidateItem(ConversionContext3 item) {
		// Each item needs non-negative width and flags values, a defined format and a non-null,
		// non-empty input stream.
		if (item.GetWidth() < 0) {
			throw new ArgumentException("Column number can't be negative.");
		}
		if (item.GetFlags() < 0) {
			throw new ArgumentException("Row number can't be negative.");
		}
		if (item.GetFormat() == DocumentFormat.Undefined) {
			throw new ArgumentException(string.Format("Output file format not correct: {0}", item.GetFormat()));
		}
		if (item.GetInputStream() == null || item.GetInputStream().Length == 0) {
			throw new ArgumentException("joinImageItem stream can not be empty.");
		}
	}
}
