/// <summary>
/// Table of namespace strings indexed by NamespaceKind, filled once in the static constructor.
/// Three entries come from a NamespaceRegistry and the rest from the string table. The accessor
/// methods each read one slot.
/// </summary>
internal static class XmlNamespaces
{
	private static readonly string[] gNamespaces;

	static XmlNamespaces()
	{
		// The array length is checked against 12, so the fixed indices written in Fill must stay
		// in line with the enum's values.
		gNamespaces = new string[EnumHelper2.CheckEnumCount(typeof(NamespaceKind), 12)];
		Fill();
	}

	internal static string GetNamespace(NamespaceKind kind)
	{
		// The enum value is the array index, so a value outside 0–11 throws
		// IndexOutOfRangeException.
		return gNamespaces[(int)kind];
	}

	internal static string RelationshipsNamespace() { return GetNamespace(NamespaceKind.Relationships); }

	internal static string MainNamespace() { return GetNamespace(NamespaceKind.Main); }

	internal static string X15MainNamespace() { return GetNamespace(NamespaceKind.X15Main); }

	internal static string X16MainR2Namespace() { return GetNamespace(NamespaceKind.X16MainR2); }

	internal static string RevisionNamespace() { return GetNamespace(NamespaceKind.Revision); }

	internal static string Revision2Namespace() { return GetNamespace(NamespaceKind.Revision2); }

	internal static string Revision6Namespace() { return GetNamespace(NamespaceKind.Revision6); }

	internal static string Revision10Namespace() { return GetNamespace(NamespaceKind.Revision10); }

	internal static string X14AcNamespace() { return GetNamespace(NamespaceKind.X14Ac); }

	internal static string DrawingMLNamespace() { return GetNamespace(NamespaceKind.DrawingML); }

	internal static string DrawingMLMainNamespace() { return GetNamespace(NamespaceKind.DrawingMLMain); }

	internal static string MarkupCompatibilityNamespace() { return GetNamespace(NamespaceKind.MarkupCompatibility); }

	private static void Fill()
	{
		NamespaceRegistry registry = new NamespaceRegistry(false);
		gNamespaces[0] = registry.RelationshipsName();
		gNamespaces[1] = StringTable.Get(1247369607);
		gNamespaces[2] = StringTable.Get(1247369543);
		gNamespaces[3] = StringTable.Get(1247369466);
		gNamespaces[4] = StringTable.Get(1247369405);
		gNamespaces[5] = StringTable.Get(1247369335);
		gNamespaces[6] = StringTable.Get(1247369256);
		gNamespaces[7] = StringTable.Get(1247371233);
		gNamespaces[8] = StringTable.Get(1247371161);
		// Every index from 0 to 11 is written exactly once, so assigning 11 before 9 and 10 does
		// not change the result.
		gNamespaces[11] = registry.MarkupCompatibilityName();
		gNamespaces[9] = StringTable.Get(1247371103);
		gNamespaces[10] = registry.DrawingMLMainName();
	}
}
