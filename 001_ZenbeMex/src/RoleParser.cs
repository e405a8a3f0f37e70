/// <summary>
/// Maps between ContributorRole values and names through a table filled once in the static
/// constructor with sixteen entries coded 0 to 15.
/// </summary>
internal static class RoleParser
{
    private static readonly NameCodeTable roleTable;

    static RoleParser()
    {
        roleTable = new NameCodeTable();
        // Codes are consecutive, matching the integer values that GetName casts from the enum.
        roleTable.Add(StringTable2.Lookup(-2076779328), 0);
        roleTable.Add(StringTable2.Lookup(-2076958682), 1);
        roleTable.Add(StringTable2.Lookup(-2076779277), 2);
        roleTable.Add(StringTable2.Lookup(-2076779294), 3);
        roleTable.Add(StringTable2.Lookup(-2076778733), 4);
        roleTable.Add(StringTable2.Lookup(-2076778740), 5);
        roleTable.Add(StringTable2.Lookup(-2076778692), 6);
        roleTable.Add(StringTable2.Lookup(-2076778706), 7);
        roleTable.Add(StringTable2.Lookup(-2076778657), 8);
        roleTable.Add(StringTable2.Lookup(-2076778678), 9);
        roleTable.Add(StringTable2.Lookup(-2076778632), 10);
        roleTable.Add(StringTable2.Lookup(-2076778642), 11);
        roleTable.Add(StringTable2.Lookup(-2076778593), 12);
        roleTable.Add(StringTable2.Lookup(-2076778609), 13);
        roleTable.Add(StringTable2.Lookup(-2076778564), 14);
        roleTable.Add(StringTable2.Lookup(-2076778589), 15);
    }

    internal static string GetName(ContributorRole role) { return roleTable.GetNameOrMissing((int)role); }

    internal static bool TryGetCode(string name, out ContributorRole role)
    {
        int code = roleTable.GetCode(name);
        // The role is assigned even when the name is missing, so only the return value shows
        // success.
        role = (ContributorRole)code;
        return !NameCodeTable.IsMissing(code);
    }
}
