/*
 * Throws when option objects break input rules. ValidateStreamOptions checks the stream, then
 * dispatches on the options' runtime type. The reorder and move checks run the general
 * ValidateOptions first, while a MergeInput only has its page numbers checked. Line-number arrays
 * must be non-empty, positive and non-decreasing.
 */
using System;
using System.IO;
using System.Linq;
using GalnoRas.Merger.Exceptions;

internal static class OptionsValidator
{
	public static void ValidateStreamOptions(Stream stream, HandlerBase options)
	{
		StreamUtilities2.ValidateStream(stream);
		if (options is PageSize2 reorderOptions)
		{
			ValidateReorderOptions(reorderOptions);
			return;
		}
		if (options is SizedNode moveOptions)
		{
			ValidateMoveOptions(moveOptions);
			return;
		}
		if (options is MergeInput mergeInput)
		{
			ValidatePageSelection(mergeInput);
			return;
		}
		// A null options object fails every type test above and reaches this call, which throws
		// ArgumentNullException.
		ValidateOptions(options);
	}

	public static void ValidateOptions(HandlerBase options)
	{
		if (options == null)
		{
			throw new ArgumentNullException("options");
		}
		if (options.GetPayload() == DocumentFormat.Undefined)
		{
			throw new ArgumentException("options.FileFormat is undefined");
		}
		if (options is MergeInput mergeInput)
		{
			ValidatePageSelection(mergeInput);
			return;
		}
		if (options is PageSplitSettings splitSettings)
		{
			ValidateLineList(splitSettings);
		}
		else
		{
			if (options is TextOptions2 textOptions)
			{
				ValidateLineRange(textOptions);
			}
		}
	}

	public static void ValidateReorderOptions(PageSize2 options)
	{
		ValidateOptions((HandlerBase)options);
		// The values returned by GetWidth and GetHeight must differ.
		if (options.GetWidth() == options.GetHeight())
		{
			throw new ArgumentException("Page numbers for reorder can't be equal.");
		}
	}

	public static void ValidateMoveOptions(SizedNode options)
	{
		ValidateOptions((HandlerBase)options);
		if (options.GetWidth() == options.GetHeight())
		{
			throw new ArgumentException("Current and new page numbers for reorder can't be equal.");
		}
	}

	public static void ValidatePageNumber(int pageNumber, int pageCount, string name)
	{
		string arg;
		if (!string.IsNullOrEmpty(name))
		{
			arg = name;
		}
		else
		{
			arg = "Page number";
		}
		// The valid range is 1 to pageCount inclusive; with pageCount 5, both 0 and 6 throw, and
		// the message starts with name, or with "Page number" when name is empty.
		if (pageNumber < 1)
		{
			throw new ArgumentException(arg + " less then 1.");
		}
		if (pageNumber > pageCount)
		{
			throw new ArgumentException(arg + " more than page count.");
		}
	}

	public static void ValidatePageSelection(MergeInput options)
	{
		foreach (int num in options.Layout.GetPageNumbers())
		{
			// Only a lower bound is checked here; numbers above the document's page count pass.
			if (num <= 0)
			{
				throw new ArgumentException("Page number should be greater than zero.");
			}
		}
	}

	public static void ValidateLineRange(TextOptions2 options)
	{
		ValidateLineNumbers(options.GetRanges());
	}

	public static void ValidateLineList(PageSplitSettings options)
	{
		ValidateLineNumbers(options.GetShardIds().ToArray());
	}

	private static void ValidateLineNumbers(int[] lineNumbers)
	{
		if (lineNumbers == null)
		{
			throw new GalnoRasMergerException("There is no line numbers.");
		}
		if (lineNumbers.Length < 1)
		{
			throw new GalnoRasMergerException("Lenght of line number array should be more than zero.");
		}
		bool allPositive = true;
		bool ascending = true;
		// The whole array is scanned before anything is thrown, and the positive check is reported
		// first, so [2, 0, 1] fails as non-positive even though it is also out of order; equal
		// neighbours such as [1, 1, 3] pass.
		for (int i = 0; i < lineNumbers.Length; i++)
		{
			if (allPositive && lineNumbers[i] < 1)
			{
				allPositive = false;
			}
			if (ascending && i > 0 && lineNumbers[i - 1] > lineNumbers[i])
			{
				ascending = false;
			}
		}
		if (!allPositive)
		{
			throw new GalnoRasMergerException("Line number should be more than zero.");
		}
		if (!ascending)
		{
			throw new GalnoRasMergerException("Next line number should be equal or more than following line number.");
		}
	}
}
