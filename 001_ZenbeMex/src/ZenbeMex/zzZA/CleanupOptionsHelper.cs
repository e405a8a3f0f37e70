/*
 * Helpers for testing and adding MailMergeCleanupOptions flags, with a With, Set and Has method
 * for each named option. Each of them delegates to HasFlag or SetFlag. With calls Set with true,
 * and Set calls SetFlag, so every change goes through SetFlag, which only ever adds bits. All
 * methods take and return enum values, so the caller's variable stays unchanged until it assigns
 * the result.
 */
using ZenbeMex.MailMerging;

namespace ZenbeMex.zzZA
{
	internal static class CleanupOptionsHelper
	{
		/// <summary>
		/// Same as SetNone(options, true): the result has the None bits ORed into options.
		/// </summary>
		internal static MailMergeCleanupOptions WithNone(MailMergeCleanupOptions options)
		{
			return SetNone(options, true);
		}

		/// <summary>
		/// Passing false returns options as given, so this cannot remove None from a value that
		/// already contains it.
		/// </summary>
		internal static MailMergeCleanupOptions SetNone(MailMergeCleanupOptions options, bool value)
		{
			return SetFlag(options, MailMergeCleanupOptions.None, value);
		}

		/// <summary>
		/// If None has the value zero, HasFlag returns true for every options value, since x &amp;
		/// 0 == 0.
		/// </summary>
		internal static bool HasNone(MailMergeCleanupOptions options)
		{
			return HasFlag(options, MailMergeCleanupOptions.None);
		}

		internal static MailMergeCleanupOptions WithRemoveEmptyParagraphs(MailMergeCleanupOptions options)
		{
			return SetRemoveEmptyParagraphs(options, true);
		}

		internal static MailMergeCleanupOptions SetRemoveEmptyParagraphs(MailMergeCleanupOptions options, bool value)
		{
			return SetFlag(options, MailMergeCleanupOptions.RemoveEmptyParagraphs, value);
		}

		internal static bool HasRemoveEmptyParagraphs(MailMergeCleanupOptions options)
		{
			return HasFlag(options, MailMergeCleanupOptions.RemoveEmptyParagraphs);
		}

		internal static MailMergeCleanupOptions WithRemoveUnusedRegions(MailMergeCleanupOptions options)
		{
			return SetRemoveUnusedRegions(options, true);
		}

		internal static MailMergeCleanupOptions SetRemoveUnusedRegions(MailMergeCleanupOptions options, bool value)
		{
			return SetFlag(options, MailMergeCleanupOptions.RemoveUnusedRegions, value);
		}

		internal static bool HasRemoveUnusedRegions(MailMergeCleanupOptions options)
		{
			return HasFlag(options, MailMergeCleanupOptions.RemoveUnusedRegions);
		}

		internal static MailMergeCleanupOptions WithRemoveUnusedFields(MailMergeCleanupOptions options)
		{
			return SetRemoveUnusedFields(options, true);
		}

		internal static MailMergeCleanupOptions SetRemoveUnusedFields(MailMergeCleanupOptions options, bool value)
		{
			return SetFlag(options, MailMergeCleanupOptions.RemoveUnusedFields, value);
		}

		internal static bool HasRemoveUnusedFields(MailMergeCleanupOptions options)
		{
			return HasFlag(options, MailMergeCleanupOptions.RemoveUnusedFields);
		}

		internal static MailMergeCleanupOptions WithRemoveContainingFields(MailMergeCleanupOptions options)
		{
			return SetRemoveContainingFields(options, true);
		}

		internal static MailMergeCleanupOptions SetRemoveContainingFields(MailMergeCleanupOptions options, bool value)
		{
			return SetFlag(options, MailMergeCleanupOptions.RemoveContainingFields, value);
		}

		internal static bool HasRemoveContainingFields(MailMergeCleanupOptions options)
		{
			return HasFlag(options, MailMergeCleanupOptions.RemoveContainingFields);
		}

		internal static MailMergeCleanupOptions WithRemoveStaticFields(MailMergeCleanupOptions options)
		{
			return SetRemoveStaticFields(options, true);
		}

		internal static MailMergeCleanupOptions SetRemoveStaticFields(MailMergeCleanupOptions options, bool value)
		{
			return SetFlag(options, MailMergeCleanupOptions.RemoveStaticFields, value);
		}

		internal static bool HasRemoveStaticFields(MailMergeCleanupOptions options)
		{
			return HasFlag(options, MailMergeCleanupOptions.RemoveStaticFields);
		}

		internal static MailMergeCleanupOptions WithRemoveEmptyTableRows(MailMergeCleanupOptions options)
		{
			return SetRemoveEmptyTableRows(options, true);
		}

		internal static MailMergeCleanupOptions SetRemoveEmptyTableRows(MailMergeCleanupOptions options, bool value)
		{
			return SetFlag(options, MailMergeCleanupOptions.RemoveEmptyTableRows, value);
		}

		internal static bool HasRemoveEmptyTableRows(MailMergeCleanupOptions options)
		{
			return HasFlag(options, MailMergeCleanupOptions.RemoveEmptyTableRows);
		}

		internal static MailMergeCleanupOptions WithRemoveEmptyTables(MailMergeCleanupOptions options)
		{
			return SetRemoveEmptyTables(options, true);
		}

		/// <summary>
		/// As with every setter here, passing false leaves RemoveEmptyTables set if options already
		/// had it.
		/// </summary>
		internal static MailMergeCleanupOptions SetRemoveEmptyTables(MailMergeCleanupOptions options, bool value)
		{
			return SetFlag(options, MailMergeCleanupOptions.RemoveEmptyTables, value);
		}

		internal static bool HasRemoveEmptyTables(MailMergeCleanupOptions options)
		{
			return HasFlag(options, MailMergeCleanupOptions.RemoveEmptyTables);
		}

		/// <summary>
		/// True only when every bit of flag is set in options. With options = RemoveEmptyParagraphs
		/// | RemoveUnusedFields, asking for RemoveUnusedFields gives true. Asking for
		/// RemoveUnusedFields | RemoveStaticFields gives false, because one bit is missing.
		/// </summary>
		internal static bool HasFlag(MailMergeCleanupOptions options, MailMergeCleanupOptions flag)
		{
			return (options & flag) == flag;
		}

		/// <summary>
		/// Adds flag by bitwise OR when value is true. When value is false the input comes back
		/// unchanged, so no bit is ever cleared here. ORing a flag that is already present returns
		/// the same value.
		/// </summary>
		internal static MailMergeCleanupOptions SetFlag(MailMergeCleanupOptions options, MailMergeCleanupOptions flag, bool value)
		{
			if (!value)
			{
				return options;
			}
			return options | flag;
		}
	}
}
