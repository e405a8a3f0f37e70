/*
 * Describes what to extract: an ordered set of named field definitions and a set of named table
 * definitions, checked once at construction. Field checks run in two passes. The first builds the
 * list and the set of names, and the second requires every related position to name a field in
 * that set, so a field may depend on one declared after it. Any failure throws from the
 * constructor, so no partly checked template is returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GalnoRas.Parser.Legacy.Extractors.Templates
{
	/// <summary>
	/// This class is obsolete and will be available till January 2020 (v20.1)
	/// </summary>
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
	public sealed class DocumentTemplate
	{
		private readonly List<TemplateField> templateFields;
		private readonly IList<TemplateTable> templateTables;

		public DocumentTemplate(IEnumerable<TemplateField> templateFields, IEnumerable<TemplateTable> templateTables)
		{
			// Must exist before ValidateTemplateFields runs, because that method adds to it
			// directly.
			this.templateFields = new List<TemplateField>();
			ValidateTemplateFields(templateFields);
			this.templateTables = new ReadOnlyCollection<TemplateTable>(ValidateTemplateTables(templateTables));
		}

		public int Count
		{
		    get
		    {
		        return templateFields.Count;
		    }
		}

		public TemplateField this[int index]
		{
		    get
		    {
		        return templateFields[index];
		    }
		}

		public IList<TemplateTable> GetTables()
		{
		    return templateTables;
		}

		/// <summary>
		/// A null sequence leaves the template with no fields. Names are compared after
		/// TemplateField has upper-cased them, so "Total" and "TOTAL" count as duplicates.
		/// </summary>
		private void ValidateTemplateFields(IEnumerable<TemplateField> templateFields)
		{
		    if (templateFields == null)
		    {
		        return;
		    }
			var fieldNames = new List<string>();
			TemplateField templateField = null;
			foreach (var x in templateFields)
			{
				templateField = x;
				if (templateField == null)
				{
				    throw new InvalidOperationException("InconsistentData");
				}
				if (fieldNames.Contains(templateField.FieldName))
				{
				    throw new InvalidOperationException("InconsistentData");
				}
				this.templateFields.Add(templateField);
				fieldNames.Add(templateField.FieldName);
			}
			foreach (var field in this.templateFields)
			{
				// RelatedFieldName is upper-cased too, so the reference matches regardless of
				// case.
				if (field.FieldPosition.Type == TemplateFieldPositionType.Related)
				{
					if (!fieldNames.Contains(field.FieldPosition.RelatedFieldName))
					{
						throw new InvalidOperationException(string.Format("InvalidRelatedFieldName", field.FieldPosition.RelatedFieldName));
					}
				}
			}
		}

		/// <summary>
		/// Null gives an empty list. A null entry or a repeated upper-cased name throws.
		/// </summary>
		private List<TemplateTable> ValidateTemplateTables(IEnumerable<TemplateTable> templateTables)
		{
			var tables = new List<TemplateTable>();
		    if (templateTables == null)
		    {
		        return tables;
		    }
			var tableNames = new List<string>();
			foreach (var table in templateTables)
			{
			    if (table == null)
			    {
			        throw new InvalidOperationException("InconsistentData");
			    }
				if (tableNames.Contains(table.TableName))
				{
				    throw new InvalidOperationException("InconsistentData");
				}
				tables.Add(table);
				tableNames.Add(table.TableName);
			}
			return tables;
		}
	}
}
