/*
 * Maps each NamespaceKind to its schema namespace URI through one array. The static constructor
 * fills the array before any lookup can run. GetNameFor indexes it by the enum's integer value,
 * and each named getter is a shortcut over it.
 */
using System;

/// <summary>
/// Provides the namespace URIs of the supported schemas.
/// </summary>
internal static class ContentTypes
{
	private static readonly String[] mNamespaceReferences;

	static ContentTypes()
	{
		// The array must exist before InitNamespaces writes into it; its size comes from
		// ReflectionHelper.GetEnumLength with 12 passed in.
		mNamespaceReferences = new String[ReflectionHelper.GetEnumLength(typeof(NamespaceKind), 12)];
		InitNamespaces();
	}

	internal static String GetNameFor(NamespaceKind id)
	{
		// There is no range check, so an id whose integer value falls outside the array throws
		// IndexOutOfRangeException, and a slot InitNamespaces never set returns null.
		return mNamespaceReferences[(int)id];
	}

	internal static String GetRelationshipsName() { return GetNameFor(NamespaceKind.Relationships); }

	// Represents the WordprocessingML namespace.
	internal static String GetMainName() { return GetNameFor(NamespaceKind.Main); }

	// Represents the WordprocessingML X15 namespace
	internal static String GetX15MainName() { return GetNameFor(NamespaceKind.X15Main); }

	// Represents the WordprocessingML X16(R2) namespace
	internal static String GetX16MainR2Name() { return GetNameFor(NamespaceKind.X16MainR2); }

	internal static String GetRevisionName() { return GetNameFor(NamespaceKind.Revision); }

	internal static String GetRevision2Name() { return GetNameFor(NamespaceKind.Revision2); }

	internal static String GetRevision6Name() { return GetNameFor(NamespaceKind.Revision6); }

	internal static String GetRevision10Name() { return GetNameFor(NamespaceKind.Revision10); }

	internal static String GetX14AcName() { return GetNameFor(NamespaceKind.X14Ac); }

	internal static String GetDrawingMLName() { return GetNameFor(NamespaceKind.DrawingML); }

	internal static String GetDrawingMLMainName() { return GetNameFor(NamespaceKind.DrawingMLMain); }

	internal static String GetMarkupCompatibilityName() { return GetNameFor(NamespaceKind.MarkupCompatibility); }

	private static void InitNamespaces()
	{
		// Slots 0, 10 and 11 come from a NamespaceRegistry built with false, and the rest are
		// literal URIs. Each index must equal the integer value of the NamespaceKind it serves, so
		// the order of the assignments does not matter but the indexes do.
		var mc = new NamespaceRegistry(false);
		mNamespaceReferences[0] = mc.GetRelationshipsNamespace();
		mNamespaceReferences[1] = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
		mNamespaceReferences[2] = "http://schemas.microsoft.com/office/word/2012/wordml";
		mNamespaceReferences[3] = "http://schemas.microsoft.com/office/word/2015/wordml/symex";

		mNamespaceReferences[4] = "urn:schemas-microsoft-com:office:word";
		mNamespaceReferences[5] = "http://schemas.microsoft.com/office/word/2003/wordml";
		mNamespaceReferences[6] = "http://schemas.microsoft.com/office/word/2006/wordml";
		mNamespaceReferences[7] = "http://schemas.microsoft.com/office/word/2010/wordml";
		mNamespaceReferences[8] = "http://schemas.microsoft.com/office/word/2009/wordml";
		mNamespaceReferences[11] = mc.GetMarkupCompatibilityNamespace();
		mNamespaceReferences[9] = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
		mNamespaceReferences[10] = mc.GetDrawingMlMainNamespace();
	}
}
