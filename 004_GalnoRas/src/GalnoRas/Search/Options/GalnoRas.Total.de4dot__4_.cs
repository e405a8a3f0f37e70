/*
 * Forms the abstract base for filters that accept or reject a document, either as a FileInfo or as
 * a key in a SearchIndex4. The public static factories validate their arguments and choose a
 * concrete subclass for creation time, modification time, path regex, length, extension, negation
 * and AND/OR combinations. Arrays passed to the factories are cloned, so later edits by the caller
 * do not change a built filter. Load reads a var-int kind and dispatches to the stream constructor
 * of the matching subclass. That constructor reads the rest of the record, so each kind's data
 * must follow the kind tag in the stream.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Net.Mail;
using System.Net.Mime;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Text.RegularExpressions;

namespace GalnoRas.Search.Options
{
	[Serializable]
	[ComVisible(false)]
	public abstract class DocumentFilter
	{
		internal abstract FileFilterKind GetFilterType();

		/// <summary>
		/// This and MatchesDocument are the two matching paths: one against a file on disk, the
		/// other against a document already in the index.
		/// </summary>
		internal abstract bool MatchesFile(FileInfo file);

		internal abstract bool MatchesDocument(SearchIndex4 index, string documentKey);

		internal abstract void Accept(BinaryStreamCodec codec);

		internal abstract void Save(Stream stream);

		internal abstract bool IsEquivalentTo(DocumentFilter other);

		public abstract override string ToString();

		/// <summary>
		/// DateTime bounds are not validated; any value is accepted.
		/// </summary>
		public static DocumentFilter CreateCreationTimeLowerBound(DateTime lowerBound)
		{
			return new CreationTimeFilter(lowerBound);
		}

		public static DocumentFilter CreateCreationTimeUpperBound(DateTime upperBound)
		{
			return new CreationTimeFilter2(upperBound);
		}

		/// <summary>
		/// Equal bounds are allowed, giving a range that admits a single instant.
		/// </summary>
		public static DocumentFilter CreateCreationTimeRange(DateTime lowerBound, DateTime upperBound)
		{
			if (lowerBound > upperBound)
			{
				throw new ArgumentException("Lower bound must be earlier than or equal to upper bound.");
			}
			return new CreationTimeRangeFilter(lowerBound, upperBound);
		}

		public static DocumentFilter CreateModificationTimeLowerBound(DateTime lowerBound)
		{
			return new ModificationTimeFilter3(lowerBound);
		}

		public static DocumentFilter CreateModificationTimeUpperBound(DateTime upperBound)
		{
			return new ModificationTimeFilter(upperBound);
		}

		public static DocumentFilter CreateModificationTimeRange(DateTime lowerBound, DateTime upperBound)
		{
			if (lowerBound > upperBound)
			{
				throw new ArgumentException("Lower bound must be earlier than or equal to upper bound.");
			}
			return new ModificationTimeFilter2(lowerBound, upperBound);
		}

		public static DocumentFilter CreateFilePathRegularExpression(string pattern)
		{
			return DocumentFilter.CreateFilePathRegularExpression(pattern, RegexOptions.None);
		}

		/// <summary>
		/// Only null is rejected here; an invalid pattern is left to RegexDocumentFilter.
		/// </summary>
		public static DocumentFilter CreateFilePathRegularExpression(string pattern, RegexOptions options)
		{
			if (pattern == null)
			{
				throw new ArgumentNullException("pattern");
			}
			return new RegexDocumentFilter(pattern, options);
		}

		/// <summary>
		/// Zero is allowed, and a lower bound of zero admits every length.
		/// </summary>
		public static DocumentFilter CreateFileLengthLowerBound(long lowerBound)
		{
			if (lowerBound < 0L)
			{
				throw new ArgumentOutOfRangeException("lowerBound", "Value must be greater than or equal to 0.");
			}
			return new FileLengthFilter2(lowerBound);
		}

		public static DocumentFilter CreateFileLengthUpperBound(long upperBound)
		{
			if (upperBound < 0L)
			{
				throw new ArgumentOutOfRangeException("upperBound", "Value must be greater than or equal to 0.");
			}
			return new FileLengthFilter(upperBound);
		}

		/// <summary>
		/// The upper bound needs no separate check: a lower bound of at least 0 and no greater than
		/// the upper bound forces the upper bound to be at least 0 as well. For example, (0, -1)
		/// fails the second check.
		/// </summary>
		public static DocumentFilter CreateFileLengthRange(long lowerBound, long upperBound)
		{
			if (lowerBound < 0L)
			{
				throw new ArgumentOutOfRangeException("lowerBound", "Value must be greater than or equal to 0.");
			}
			if (lowerBound > upperBound)
			{
				throw new ArgumentException("Lower bound must be less than or equal to upper bound.");
			}
			return new FileLengthRangeFilter(lowerBound, upperBound);
		}

		public static DocumentFilter CreateFileExtension(params string[] extensions)
		{
			if (extensions == null)
			{
				throw new ArgumentNullException("extensions");
			}
			if (extensions.Length == 0)
			{
				throw new ArgumentException("There must be at least one extension in the array.", "extensions");
			}
			// Only nulls are rejected; empty strings and duplicate extensions pass through
			// unchanged.
			for (int i = 0; i < extensions.Length; i++)
			{
				if (extensions[i] == null)
				{
					throw new ArgumentNullException("extensions");
				}
			}
			return new ExtensionsFilter((string[])extensions.Clone());
		}

		public static DocumentFilter CreateNot(DocumentFilter innerFilter)
		{
			if (innerFilter == null)
			{
				throw new ArgumentNullException("innerFilter");
			}
			return new NegatedDocumentFilter(innerFilter);
		}

		/// <summary>
		/// At least two filters are required, so a single-filter AND must be written as that filter
		/// itself. Combination results may be nested inside other combinations.
		/// </summary>
		public static DocumentFilter CreateAnd(params DocumentFilter[] filters)
		{
			if (filters == null)
			{
				throw new ArgumentNullException("filters");
			}
			if (filters.Length < 2)
			{
				throw new ArgumentException("There must be at least two filters in the list.", "filters");
			}
			for (int i = 0; i < filters.Length; i++)
			{
				if (filters[i] == null)
				{
					throw new ArgumentNullException("filters");
				}
			}
			return new CombinedDocumentFilter((DocumentFilter[])filters.Clone());
		}

		public static DocumentFilter CreateOr(params DocumentFilter[] filters)
		{
			if (filters == null)
			{
				throw new ArgumentNullException("filters");
			}
			if (filters.Length < 2)
			{
				throw new ArgumentException("There must be at least two filters in the list.", "filters");
			}
			for (int i = 0; i < filters.Length; i++)
			{
				if (filters[i] == null)
				{
					throw new ArgumentNullException("filters");
				}
			}
			return new CombiningOrFilter((DocumentFilter[])filters.Clone());
		}

		internal static DocumentFilter Load(Stream stream)
		{
			// The kind is read as a var-int, so the value each subclass stores before its own data
			// must use the same encoding.
			FileFilterKind kind = (FileFilterKind)BinarySerializer.ReadVarInt(stream);
			switch (kind)
			{
			// AttributeFilter has no factory method here and is reached only through loading.
			case FileFilterKind.AttributeFilter:
				return new AttributeDocumentFilter(stream);
			case FileFilterKind.CombiningAndFilter:
				return new CombinedDocumentFilter(stream);
			case FileFilterKind.CombiningOrFilter:
				return new CombiningOrFilter(stream);
			case FileFilterKind.CreationTimeLowerBoundFilter:
				return new CreationTimeFilter(stream);
			case FileFilterKind.CreationTimeRangeFilter:
				return new CreationTimeRangeFilter(stream);
			case FileFilterKind.CreationTimeUpperBoundFilter:
				return new CreationTimeFilter2(stream);
			case FileFilterKind.FileExtensionFilter:
				return new ExtensionsFilter(stream);
			case FileFilterKind.FileLengthLowerBoundFilter:
				return new FileLengthFilter2(stream);
			case FileFilterKind.FileLengthRangeFilter:
				return new FileLengthRangeFilter(stream);
			case FileFilterKind.FileLengthUpperBoundFilter:
				return new FileLengthFilter(stream);
			case FileFilterKind.FileNameRegularExpressionFilter:
				return new RegexDocumentFilter(stream);
			case FileFilterKind.InvertingFilter:
				return new NegatedDocumentFilter(stream);
			case FileFilterKind.ModificationTimeLowerBoundFilter:
				return new ModificationTimeFilter3(stream);
			case FileFilterKind.ModificationTimeRangeFilter:
				return new ModificationTimeFilter2(stream);
			case FileFilterKind.ModificationTimeUpperBoundFilter:
				return new ModificationTimeFilter(stream);
			}
			// An unknown kind throws after the var-int has been read, leaving the stream
			// positioned inside the record.
			throw new NotSupportedException("Document filter type is not supported: " + kind.ToString());
		}
	}
}
