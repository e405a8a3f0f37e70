/*
 * Builds a set of flags describing how a field takes part in mail merge and stores it on the
 * field's merge info. It also picks an editing handler for a field: a user handler when the
 * field's container has a callback that allows client handling, a mail-merge handler when the
 * document's mail merge has a non-merge-field source, and otherwise none after registering the
 * flags.
 */
using System;
using ZenbeMex.Fields;
using ZenbeMex.MailMerging;

internal static class FieldUpdateHandler
{
	internal static void RegisterField(Field field)
	{
		RegisterField(field, null);
	}

	internal static void RegisterField(Field field, MailMerge mailMerge)
	{
		RegisterField(field, mailMerge, isMergeField: true);
	}

	internal static void RegisterMergeField(Field field)
	{
		RegisterMergeField(field, null);
	}

	internal static void RegisterMergeField(Field field, MailMerge mailMerge)
	{
		RegisterField(field, mailMerge, isMergeField: false);
	}

	private static void RegisterField(Field field, MailMerge mailMerge, bool isMergeField)
	{
		// A null mail merge falls back to the field's own document's mail merge, so the
		// one-argument overloads use the document's settings.
		if (mailMerge == null)
		{
			mailMerge = field.Document.MailMerge;
		}
		NodeMergeFieldTypes nodeMergeFieldTypes = NodeMergeFieldTypes.None;
		// The comparison is ordinal and case-sensitive, so only a field code exactly equal to
		// DOCPROPERTY stays non-dynamic; lower-case docproperty is flagged dynamic.
		if (!field.GetFieldCode().Equals("DOCPROPERTY", StringComparison.Ordinal))
		{
			nodeMergeFieldTypes |= NodeMergeFieldTypes.IsDynamic;
		}
		if (isMergeField)
		{
			nodeMergeFieldTypes |= NodeMergeFieldTypes.IsMergeField;
		}
		if (mailMerge.UseNonMergeFields)
		{
			nodeMergeFieldTypes |= NodeMergeFieldTypes.IsMapped;
		}
		if (mailMerge.CleanupOptions != MailMergeCleanupOptions.None)
		{
			nodeMergeFieldTypes |= NodeMergeFieldTypes.CleanupAllowed;
			// The punctuation flag is only added when some cleanup option is set, so it never
			// appears without CleanupAllowed.
			if (mailMerge.CleanupParagraphsWithPunctuationMarks)
			{
				nodeMergeFieldTypes |= NodeMergeFieldTypes.CleanupParagraphsWithPunctuationMarks;
			}
		}
		// Assignment replaces any flags set earlier instead of combining with them.
		field.MergeFieldInfo.FieldTypes = nodeMergeFieldTypes;
	}

	internal static IFieldEditingHandler CreateMergeFieldHandler(Field field, string mergeFieldName)
	{
		MailMerge mailMerge = field.Document.MailMerge;
		if (mailMerge.HasNonMergeFieldSource())
		{
			return new FieldMailMergeHandler(field, mergeFieldName);
		}
		RegisterField(field, mailMerge);
		// A null return means no handler; the field only gets its flags registered.
		return null;
	}

	internal static IFieldEditingHandler CreateHandler(Field field, string mergeFieldName)
	{
		// A null result means the container has no merging callback for this field, so the choice
		// falls to the document's mail merge.
		MergeFieldInfo registeredField = field.Range.Container.GetFieldMergingCallback(field);
		if (registeredField == null)
		{
			return CreateMergeFieldHandler(field, mergeFieldName);
		}
		if (registeredField.IsAllowingClientsHandling())
		{
			return new FieldUserHandler(field, registeredField.GetCallback());
		}
		RegisterField(field);
		return null;
	}
}
