/*
 * Pairs attribute entities collected from the renderer's insert stack with attribute definitions
 * and keeps each pairing per insert. A private root object stands for "no insert", because null
 * cannot be a dictionary key. BindAttribs has to run first: it builds the pairings, the unmatched
 * list read by ContainsUnmatchedAttrib and HasUnmatchedAttribs, and, once, the default model-space
 * attribs. TakeAttribsById removes the pairs it returns, while FindAttribsById leaves them in
 * place.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;

internal sealed class InsertAttribStore
{
	/// <summary>
	/// Stays null until BindAttribs or ClearInsert assigns it, so the unmatched queries throw
	/// NullReferenceException if called before either.
	/// </summary>
	private List<CadAttrib> unmatchedAttribs;

	/// <summary>
	/// Filled once, on the first CollectAttribs call, from the model entities, and reused by every
	/// later bind as the fallback pool.
	/// </summary>
	private List<CadAttrib> defaultAttribs;

	private readonly CadInsertObject rootInsert = new CadInsertObject();

	private readonly Dictionary<CadInsertObject, Dictionary<CadAttrib, CadAttDef>> bindings = new Dictionary<CadInsertObject, Dictionary<CadAttrib, CadAttDef>>();

	public List<CadAttrib> GetDefaultAttribs()
	{
		return this.defaultAttribs;
	}

	private void SetDefaultAttribs(List<CadAttrib> attribs)
	{
		this.defaultAttribs = attribs;
	}

	/// <summary>
	/// Matching is by definition Id. Matches are gathered first and removed afterwards, because
	/// removing keys while enumerating Keys would throw. A second call for the same definition
	/// therefore returns an empty list.
	/// </summary>
	public List<CadAttrib> TakeAttribsById(CadAttDef attDef, CadInsertObject insert)
	{
		List<CadAttrib> list = new List<CadAttrib>();
		Dictionary<CadAttrib, CadAttDef> value;
		if (this.bindings.TryGetValue(insert ?? this.rootInsert, out value))
		{
			foreach (CadAttrib attrib in value.Keys)
			{
				if (value[attrib].Id == attDef.Id)
				{
					list.Add(attrib);
				}
			}
			foreach (CadAttrib item in list)
			{
				value.Remove(item);
			}
		}
		return list;
	}

	public List<CadAttrib> FindAttribsById(CadAttDef attDef, CadInsertObject insert)
	{
		List<CadAttrib> list = new List<CadAttrib>();
		Dictionary<CadAttrib, CadAttDef> value;
		if (this.bindings.TryGetValue(insert ?? this.rootInsert, out value))
		{
			foreach (CadAttrib attrib in value.Keys)
			{
				if (value[attrib].Id == attDef.Id)
				{
					list.Add(attrib);
				}
			}
		}
		return list;
	}

	public bool ContainsUnmatchedAttrib(CadAttrib attrib)
	{
		return this.unmatchedAttribs.Contains(attrib);
	}

	public bool HasUnmatchedAttribs()
	{
		return this.unmatchedAttribs.Count > 0;
	}

	/// <summary>
	/// For each definition, stack attribs are tried first and the default pool only when none of
	/// them matched. Because MatchAttribs skips attribs already in the map, each attrib binds to at
	/// most one definition, though one definition can take several attribs.
	/// </summary>
	public void BindAttribs(IEnumerable<CadEntityBase> entities, CadRenderer renderer)
	{
		Dictionary<CadAttrib, CadAttDef> dictionary = new Dictionary<CadAttrib, CadAttDef>();
		List<CadAttrib> attribs = this.CollectAttribs(renderer);
		foreach (CadAttDef item in InsertAttribStore.SelectAttDefs(entities))
		{
			if (!InsertAttribStore.MatchAttribs(attribs, dictionary, item))
			{
				InsertAttribStore.MatchAttribs(this.GetDefaultAttribs(), dictionary, item);
			}
		}
		// Only stack attribs are checked here, so default-pool attribs never count as unmatched.
		this.unmatchedAttribs = new List<CadAttrib>();
		foreach (CadAttrib attrib in attribs)
		{
			if (!dictionary.ContainsKey(attrib))
			{
				this.unmatchedAttribs.Add(attrib);
			}
		}
		// At root level a fresh bind replaces the old root map. For a real insert an existing map
		// is kept, so the first bind for that insert wins.
		if (renderer.PeekInsert() == null && this.bindings.ContainsKey(this.rootInsert))
		{
			this.bindings.Remove(this.rootInsert);
		}
		CadInsertObject key = renderer.PeekInsert() ?? this.rootInsert;
		if (!this.bindings.ContainsKey(key))
		{
			this.bindings.Add(key, dictionary);
		}
	}

	/// <summary>
	/// Tries two passes and returns whether anything matched. The first pass compares the tag, or
	/// its base without a trailing integer index, against the Id. The second pass runs only when
	/// the first found nothing and compares the leading part of the default text.
	/// </summary>
	private static bool MatchAttribs(List<CadAttrib> attribs, Dictionary<CadAttrib, CadAttDef> matches, CadAttDef attDef)
	{
		bool result = false;
		foreach (CadAttrib attrib in attribs)
		{
			if (matches.ContainsKey(attrib))
			{
				continue;
			}
			string definitionTagString = attrib.DefinitionTagString;
			string[] parts = definitionTagString.Split(new string[1] { ResourceStrings2.GetString(-923315047) }, StringSplitOptions.RemoveEmptyEntries);
			bool hasIndex = false;
			string baseTag = string.Empty;
			// With separator S, a tag B+S+7 splits into parts ending in "7", which parses, so
			// baseTag is B and hasIndex is true. A tag without S yields one part and an empty
			// baseTag.
			if (parts.Length > 1)
			{
				hasIndex = int.TryParse(parts[parts.Length - 1], out var index);
				// Only the last occurrence of separator-plus-suffix is removed, leaving the base
				// intact.
				string suffix = ResourceStrings2.GetString(-923315047) + parts[parts.Length - 1];
				baseTag = definitionTagString.Remove(definitionTagString.LastIndexOf(suffix, StringComparison.Ordinal), suffix.Length);
			}
			// A base-tag match needs both a numeric suffix and a non-empty base; otherwise only
			// the whole tag can equal the Id.
			if ((attDef.Id == baseTag && hasIndex && !string.IsNullOrEmpty(baseTag)) || attDef.Id == definitionTagString)
			{
				matches.Add(attrib, attDef);
				result = true;
			}
		}
		if (!result)
		{
			foreach (CadAttrib attrib in attribs)
			{
				if (matches.ContainsKey(attrib))
				{
					continue;
				}
				string defaultText = attrib.DefaultText;
				string text = string.Empty;
				// RemoveEmptyEntries makes textParts[0] the first non-empty piece, so leading
				// separators are skipped. Text made only of separators leaves text empty, and that
				// never matches.
				if (defaultText.Contains(ResourceStrings2.GetString(-923331280)))
				{
					string[] textParts = defaultText.Split(new string[1] { ResourceStrings2.GetString(-923331280) }, StringSplitOptions.RemoveEmptyEntries);
					if (textParts.Length != 0)
					{
						text = textParts[0];
					}
				}
				else
				{
					text = defaultText;
				}
				if (!string.IsNullOrEmpty(text) && text == attDef.Id)
				{
					matches.Add(attrib, attDef);
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Resets the unmatched list to empty rather than null, so the unmatched queries still work
	/// after clearing.
	/// </summary>
	public void ClearInsert(CadInsertObject insert)
	{
		this.bindings.Remove(insert);
		this.unmatchedAttribs = new List<CadAttrib>();
	}

	private List<CadAttrib> CollectAttribs(CadRenderer renderer)
	{
		List<CadAttrib> list = new List<CadAttrib>();
		// Each insert contributes both its own child attribs and those in the block entities found
		// under the insert's Name.
		foreach (CadInsertObject cadInsertObject in renderer.GetInsertStack())
		{
			list.AddRange(InsertAttribStore.SelectAttribs(cadInsertObject.ChildObjects.ToArray()));
			list.AddRange(InsertAttribStore.SelectAttribs(renderer.GetEldeTix().GetBlockEntities()[cadInsertObject.Name].Entities));
		}
		if (this.GetDefaultAttribs() == null)
		{
			this.SetDefaultAttribs(InsertAttribStore.SelectAttribs(renderer.GetEldeTix().ModelEntities));
		}
		return list;
	}

	private static List<CadAttrib> SelectAttribs(IEnumerable<CadEntityBase> entities)
	{
		List<CadAttrib> list = new List<CadAttrib>();
		foreach (CadEntityBase item in entities)
		{
			// Only attribs whose Visible field is 0 are collected.
			if (item is CadAttrib cadAttrib && cadAttrib.Visible == 0)
			{
				list.Add(cadAttrib);
			}
		}
		return list;
	}

	private static List<CadAttDef> SelectAttDefs(IEnumerable<CadEntityBase> entities)
	{
		List<CadAttDef> list = new List<CadAttDef>();
		foreach (CadEntityBase item in entities)
		{
			if (item is CadAttDef cadAttDef)
			{
				list.Add(cadAttDef);
			}
		}
		return list;
	}

	internal static bool HasAttDef(IEnumerable<CadEntityBase> entities)
	{
		foreach (CadEntityBase item in entities)
		{
			if (item is CadAttDef)
			{
				return true;
			}
		}
		return false;
	}
}
