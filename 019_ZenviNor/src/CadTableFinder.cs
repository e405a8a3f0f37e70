/*
 * Holds an EldeTix, a DwgImage and a name dictionary, and gives ResolveName for turning a name
 * into its mapped counterpart. The nested matchers each hold one target value in a public field,
 * which must be set before their predicate runs; each predicate then compares one property against
 * it, case-insensitively for names and by exact equality for ParameterTypeMatcher. Three static
 * attribute sets sort CAD header variables into name references, object references and variables
 * to leave out, and are built once by the static constructor.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// Maps table names and header references between a EldeTix and a DwgImage, using nameMap to
/// translate names.
/// </summary>
internal sealed class CadTableFinder : IRefreshable2
{
	/// <summary>
	/// Compares a plain string with targetName ignoring case; as with string.Equals, two nulls
	/// count as a match.
	/// </summary>
	private sealed class LayerNameMatcherBase
	{
		public string targetName;

		internal bool MatchesName(string name)
		{
			return string.Equals(name, targetName, StringComparison.OrdinalIgnoreCase);
		}
	}

	private sealed class MLineStyleMatcher
	{
		public string styleName;

		internal bool MatchesStyleName(MLineStyleObject.CadMLineStyleObject style)
		{
			return string.Equals(style.StyleName, styleName, StringComparison.OrdinalIgnoreCase);
		}
	}

	private sealed class BlockNameMatcher
	{
		public string blockName;

		internal bool MatchesBlockName(CadBlockTableObject block)
		{
			return string.Equals(block.BlockName, blockName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Matches only when the block name equals a fixed resource-string prefix followed by
		/// blockName, so a plain name without that prefix is rejected here even though
		/// MatchesBlockName would accept it.
		/// </summary>
		internal bool MatchesPrefixedBlockName(CadBlockTableObject block)
		{
			return string.Equals(block.BlockName, ResourceStrings2.GetString(-923315047) + blockName, StringComparison.OrdinalIgnoreCase);
		}
	}

	private sealed class LayerNameMatcher
	{
		public string layerName;

		internal bool MatchesLayerName(CadLayerTable layer)
		{
			return string.Equals(layer.Name, layerName, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>
	/// Compares the Type of two parameters and ignores their names and values, so any two
	/// parameters of the same type match.
	/// </summary>
	private sealed class ParameterTypeMatcher
	{
		public CadParameter targetParameter;

		internal bool MatchesParameterType(CadParameter parameter)
		{
			return parameter.Type == targetParameter.Type;
		}
	}

	private sealed class ValueMatcher
	{
		public string expectedValue;

		internal bool MatchesValue(string value)
		{
			return string.Equals(value, expectedValue, StringComparison.OrdinalIgnoreCase);
		}
	}

	private sealed class TextStyleMatcher
	{
		public string textStyleName;

		internal bool MatchesTextStyleName(CadStyleTableObject style)
		{
			return string.Equals(style.StyleName, textStyleName, StringComparison.OrdinalIgnoreCase);
		}
	}

	private sealed class UcsNameMatcher
	{
		public string ucsName;

		internal bool MatchesUcsName(CadUcsTableObject ucs)
		{
			return string.Equals(ucs.Name, ucsName, StringComparison.OrdinalIgnoreCase);
		}
	}

	private readonly EldeTix eldeTix;

	private readonly DwgImage dwgImage;

	private readonly Dictionary<string, string> nameMap;

	/// <summary>
	/// Header variables whose values are names of table entries, such as the current layer, text
	/// style, linetype, dimension style, multiline style, dimension blocks and UCS entries.
	/// </summary>
	private static readonly HashSet<CadHeaderAttribute> nameReferenceAttributes;

	/// <summary>
	/// Header variables that refer to objects (current material and interference visual styles)
	/// rather than to table entries by name.
	/// </summary>
	private static readonly HashSet<CadHeaderAttribute> objectReferenceAttributes;

	/// <summary>
	/// Header variables kept out of the mapping: the file version, the handle seed, the fingerprint
	/// and version GUIDs and the required versions.
	/// </summary>
	private static readonly HashSet<CadHeaderAttribute> excludedAttributes;

	public CadTableFinder(EldeTix eldeTix, DwgImage dwgImage, Dictionary<string, string> nameMap)
	{
		this.eldeTix = eldeTix;
		this.dwgImage = dwgImage;
		this.nameMap = nameMap;
	}

	static CadTableFinder()
	{
		HashSet<CadHeaderAttribute> hashSet = new HashSet<CadHeaderAttribute>();
		hashSet.Add(CadHeaderAttribute.CLAYER);
		hashSet.Add(CadHeaderAttribute.TEXTSTYLE);
		hashSet.Add(CadHeaderAttribute.CELTYPE);
		hashSet.Add(CadHeaderAttribute.DIMSTYLE);
		hashSet.Add(CadHeaderAttribute.CMLSTYLE);
		hashSet.Add(CadHeaderAttribute.DIMTXSTY);
		hashSet.Add(CadHeaderAttribute.DIMBLK);
		hashSet.Add(CadHeaderAttribute.DIMBLK1);
		hashSet.Add(CadHeaderAttribute.DIMBLK2);
		hashSet.Add(CadHeaderAttribute.DIMLDRBLK);
		hashSet.Add(CadHeaderAttribute.UCSNAME);
		hashSet.Add(CadHeaderAttribute.PUCSNAME);
		hashSet.Add(CadHeaderAttribute.UCSBASE);
		hashSet.Add(CadHeaderAttribute.PUCSBASE);
		hashSet.Add(CadHeaderAttribute.UCSORTHOREF);
		hashSet.Add(CadHeaderAttribute.PUCSORTHOREF);
		hashSet.Add(CadHeaderAttribute.DIMLTYPE);
		hashSet.Add(CadHeaderAttribute.DIMLTEX1);
		hashSet.Add(CadHeaderAttribute.DIMLTEX2);
		nameReferenceAttributes = hashSet;
		HashSet<CadHeaderAttribute> hashSet2 = new HashSet<CadHeaderAttribute>();
		hashSet2.Add(CadHeaderAttribute.CMATERIAL);
		hashSet2.Add(CadHeaderAttribute.INTERFEREOBJVS);
		hashSet2.Add(CadHeaderAttribute.INTERFEREVPVS);
		objectReferenceAttributes = hashSet2;
		HashSet<CadHeaderAttribute> hashSet3 = new HashSet<CadHeaderAttribute>();
		hashSet3.Add(CadHeaderAttribute.ACADVER);
		hashSet3.Add(CadHeaderAttribute.HANDSEED);
		hashSet3.Add(CadHeaderAttribute.FINGERPRINTGUID);
		hashSet3.Add(CadHeaderAttribute.VERSIONGUID);
		hashSet3.Add(CadHeaderAttribute.REQUIREDVERSIONS);
		excludedAttributes = hashSet3;
	}

	/// <summary>
	/// Null, empty and unmapped names all give the same fixed resource string. For example, with
	/// nameMap holding "A" to "B", "A" gives "B" while "C" or "" gives the fallback.
	/// </summary>
	private string ResolveName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return ResourceStrings2.GetString(-923332216);
		}
		// Whether the lookup ignores case depends on the comparer of the dictionary passed to the
		// constructor.
		if (!nameMap.TryGetValue(name, out var mappedName))
		{
			return ResourceStrings2.GetString(-923332216);
		}
		return mappedName;
	}
}
