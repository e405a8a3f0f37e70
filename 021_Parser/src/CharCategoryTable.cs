/*
 * Maps character codes to small integer categories from a fixed table built once per process, and
 * answers lookups by code, by name, and in reverse from a category to its codes. The table is a
 * static dictionary filled in the static constructor, so every instance reads the same data and
 * nothing shown changes it afterwards. Name lookups go through TypeCodeRegistry to get a code and
 * then use the code lookup; unknown codes yield -1 rather than an exception.
 */
using System.Collections.Generic;

internal sealed class CharCategoryTable
{
    /// <summary>
    /// Key is the code and value the category, with 209 entries across categories 1 to 13; keys
    /// must be unique because Dictionary.Add throws on a repeat.
    /// </summary>
    static readonly Dictionary<CharacterCode, int> categories;
    /// <summary>
    /// Runs before first use of the class; an exception from Populate, such as a repeated key,
    /// surfaces as TypeInitializationException and leaves the class unusable for the rest of the
    /// process.
    /// </summary>
    static CharCategoryTable()
    {
        categories=new Dictionary<CharacterCode, int>();
        Populate();
    }

    /// <summary>
    /// Entries are grouped by category value, not sorted by code, so finding a code means searching
    /// the whole method; to move a code to another category, change its value in place rather than
    /// adding a second line, which would throw.
    /// </summary>
    private static void Populate() {
        // Category 1 has the most codes, 60, ending at the Add for code 157.
        categories.Add((CharacterCode)0, 1);
        categories.Add((CharacterCode)176, 1);
        categories.Add((CharacterCode)1, 1);
        categories.Add((CharacterCode)2, 1);
        categories.Add((CharacterCode)3, 1);
        categories.Add((CharacterCode)4, 1);
        categories.Add((CharacterCode)5, 1);
        categories.Add((CharacterCode)6, 1);
        categories.Add((CharacterCode)7, 1);
        categories.Add((CharacterCode)8, 1);
        categories.Add((CharacterCode)10, 1);
        categories.Add((CharacterCode)26, 1);
        categories.Add((CharacterCode)27, 1);
        categories.Add((CharacterCode)66, 1);
        categories.Add((CharacterCode)67, 1);
        categories.Add((CharacterCode)111, 1);
        categories.Add((CharacterCode)112, 1);
        categories.Add((CharacterCode)118, 1);
        categories.Add((CharacterCode)119, 1);
        categories.Add((CharacterCode)120, 1);
        categories.Add((CharacterCode)121, 1);
        categories.Add((CharacterCode)122, 1);
        categories.Add((CharacterCode)123, 1);
        categories.Add((CharacterCode)124, 1);
        categories.Add((CharacterCode)125, 1);
        categories.Add((CharacterCode)126, 1);
        categories.Add((CharacterCode)127, 1);
        categories.Add((CharacterCode)128, 1);
        categories.Add((CharacterCode)129, 1);
        categories.Add((CharacterCode)130, 1);
        categories.Add((CharacterCode)131, 1);
        categories.Add((CharacterCode)132, 1);
        categories.Add((CharacterCode)133, 1);
        categories.Add((CharacterCode)134, 1);
        categories.Add((CharacterCode)58, 1);
        categories.Add((CharacterCode)135, 1);
        categories.Add((CharacterCode)136, 1);
        categories.Add((CharacterCode)137, 1);
        categories.Add((CharacterCode)138, 1);
        categories.Add((CharacterCode)140, 1);
        categories.Add((CharacterCode)139, 1);
        categories.Add((CharacterCode)141, 1);
        categories.Add((CharacterCode)142, 1);
        categories.Add((CharacterCode)143, 1);
        categories.Add((CharacterCode)144, 1);
        categories.Add((CharacterCode)145, 1);
        categories.Add((CharacterCode)146, 1);
        categories.Add((CharacterCode)147, 1);
        categories.Add((CharacterCode)148, 1);
        categories.Add((CharacterCode)149, 1);
        categories.Add((CharacterCode)150, 1);
        categories.Add((CharacterCode)151, 1);
        categories.Add((CharacterCode)152, 1);
        categories.Add((CharacterCode)206, 1);
        categories.Add((CharacterCode)207, 1);
        categories.Add((CharacterCode)153, 1);
        categories.Add((CharacterCode)154, 1);
        categories.Add((CharacterCode)155, 1);
        categories.Add((CharacterCode)156, 1);
        categories.Add((CharacterCode)157, 1);
        // Category 4 holds 16 codes; categories are not added in numeric order, since 3 and 2 come
        // after it.
        categories.Add((CharacterCode)11, 4);
        categories.Add((CharacterCode)12, 4);
        categories.Add((CharacterCode)13, 4);
        categories.Add((CharacterCode)14, 4);
        categories.Add((CharacterCode)15, 4);
        categories.Add((CharacterCode)16, 4);
        categories.Add((CharacterCode)9, 4);
        categories.Add((CharacterCode)69, 4);
        categories.Add((CharacterCode)86, 4);
        categories.Add((CharacterCode)87, 4);
        categories.Add((CharacterCode)117, 4);
        categories.Add((CharacterCode)107, 4);
        categories.Add((CharacterCode)160, 4);
        categories.Add((CharacterCode)164, 4);
        categories.Add((CharacterCode)165, 4);
        categories.Add((CharacterCode)170, 4);
        // Category 3 holds 12 codes.
        categories.Add((CharacterCode)17, 3);
        categories.Add((CharacterCode)18, 3);
        categories.Add((CharacterCode)19, 3);
        categories.Add((CharacterCode)20, 3);
        categories.Add((CharacterCode)21, 3);
        categories.Add((CharacterCode)22, 3);
        categories.Add((CharacterCode)65, 3);
        categories.Add((CharacterCode)115, 3);
        categories.Add((CharacterCode)82, 3);
        categories.Add((CharacterCode)83, 3);
        categories.Add((CharacterCode)84, 3);
        categories.Add((CharacterCode)85, 3);
        // Category 2 holds 7 codes.
        categories.Add((CharacterCode)23, 2);
        categories.Add((CharacterCode)29, 2);
        categories.Add((CharacterCode)70, 2);
        categories.Add((CharacterCode)25, 2);
        categories.Add((CharacterCode)95, 2);
        categories.Add((CharacterCode)106, 2);
        categories.Add((CharacterCode)24, 2);
        // Category 5 holds 44 codes, the second largest group.
        categories.Add((CharacterCode)30, 5);
        categories.Add((CharacterCode)163, 5);
        categories.Add((CharacterCode)31, 5);
        categories.Add((CharacterCode)32, 5);
        categories.Add((CharacterCode)33, 5);
        categories.Add((CharacterCode)34, 5);
        categories.Add((CharacterCode)35, 5);
        categories.Add((CharacterCode)180, 5);
        categories.Add((CharacterCode)36, 5);
        categories.Add((CharacterCode)179, 5);
        categories.Add((CharacterCode)37, 5);
        categories.Add((CharacterCode)38, 5);
        categories.Add((CharacterCode)177, 5);
        categories.Add((CharacterCode)39, 5);
        categories.Add((CharacterCode)172, 5);
        categories.Add((CharacterCode)61, 5);
        categories.Add((CharacterCode)62, 5);
        categories.Add((CharacterCode)174, 5);
        categories.Add((CharacterCode)63, 5);
        categories.Add((CharacterCode)175, 5);
        categories.Add((CharacterCode)64, 5);
        categories.Add((CharacterCode)68, 5);
        categories.Add((CharacterCode)71, 5);
        categories.Add((CharacterCode)57, 5);
        categories.Add((CharacterCode)171, 5);
        categories.Add((CharacterCode)88, 5);
        categories.Add((CharacterCode)89, 5);
        categories.Add((CharacterCode)168, 5);
        categories.Add((CharacterCode)90, 5);
        categories.Add((CharacterCode)91, 5);
        categories.Add((CharacterCode)158, 5);
        categories.Add((CharacterCode)92, 5);
        categories.Add((CharacterCode)93, 5);
        categories.Add((CharacterCode)94, 5);
        categories.Add((CharacterCode)96, 5);
        categories.Add((CharacterCode)99, 5);
        categories.Add((CharacterCode)110, 5);
        categories.Add((CharacterCode)113, 5);
        categories.Add((CharacterCode)114, 5);
        categories.Add((CharacterCode)161, 5);
        categories.Add((CharacterCode)167, 5);
        categories.Add((CharacterCode)191, 5);
        categories.Add((CharacterCode)196, 5);
        categories.Add((CharacterCode)198, 5);
        // Category 6 holds 11 codes.
        categories.Add((CharacterCode)178, 6);
        categories.Add((CharacterCode)45, 6);
        categories.Add((CharacterCode)46, 6);
        categories.Add((CharacterCode)47, 6);
        categories.Add((CharacterCode)97, 6);
        categories.Add((CharacterCode)98, 6);
        categories.Add((CharacterCode)108, 6);
        categories.Add((CharacterCode)109, 6);
        categories.Add((CharacterCode)48, 6);
        categories.Add((CharacterCode)169, 6);
        categories.Add((CharacterCode)190, 6);
        // Category 7 holds 13 codes.
        categories.Add((CharacterCode)49, 7);
        categories.Add((CharacterCode)50, 7);
        categories.Add((CharacterCode)51, 7);
        categories.Add((CharacterCode)52, 7);
        categories.Add((CharacterCode)53, 7);
        categories.Add((CharacterCode)54, 7);
        categories.Add((CharacterCode)55, 7);
        categories.Add((CharacterCode)56, 7);
        categories.Add((CharacterCode)73, 7);
        categories.Add((CharacterCode)74, 7);
        categories.Add((CharacterCode)76, 7);
        categories.Add((CharacterCode)77, 7);
        categories.Add((CharacterCode)78, 7);
        // Category 8 holds 4 codes.
        categories.Add((CharacterCode)43, 8);
        categories.Add((CharacterCode)44, 8);
        categories.Add((CharacterCode)162, 8);
        categories.Add((CharacterCode)181, 8);
        // Category 9 holds 14 codes.
        categories.Add((CharacterCode)59, 9);
        categories.Add((CharacterCode)166, 9);
        categories.Add((CharacterCode)60, 9);
        categories.Add((CharacterCode)72, 9);
        categories.Add((CharacterCode)79, 9);
        categories.Add((CharacterCode)80, 9);
        categories.Add((CharacterCode)81, 9);
        categories.Add((CharacterCode)102, 9);
        categories.Add((CharacterCode)100, 9);
        categories.Add((CharacterCode)101, 9);
        categories.Add((CharacterCode)103, 9);
        categories.Add((CharacterCode)104, 9);
        categories.Add((CharacterCode)105, 9);
        categories.Add((CharacterCode)173, 9);
        // Categories 10 and 12 each have a single code, so GetCodesInCategory returns a
        // one-element array for them.
        categories.Add((CharacterCode)75, 10);
        // Category 11 holds 24 codes, listed in no numeric order.
        categories.Add((CharacterCode)41, 11);
        categories.Add((CharacterCode)40, 11);
        categories.Add((CharacterCode)116, 11);
        categories.Add((CharacterCode)42, 11);
        categories.Add((CharacterCode)159, 11);
        categories.Add((CharacterCode)205, 11);
        categories.Add((CharacterCode)183, 11);
        categories.Add((CharacterCode)202, 11);
        categories.Add((CharacterCode)186, 11);
        categories.Add((CharacterCode)203, 11);
        categories.Add((CharacterCode)204, 11);
        categories.Add((CharacterCode)188, 11);
        categories.Add((CharacterCode)185, 11);
        categories.Add((CharacterCode)192, 11);
        categories.Add((CharacterCode)193, 11);
        categories.Add((CharacterCode)194, 11);
        categories.Add((CharacterCode)195, 11);
        categories.Add((CharacterCode)184, 11);
        categories.Add((CharacterCode)189, 11);
        categories.Add((CharacterCode)199, 11);
        categories.Add((CharacterCode)200, 11);
        categories.Add((CharacterCode)187, 11);
        categories.Add((CharacterCode)201, 11);
        categories.Add((CharacterCode)197, 11);
        categories.Add((CharacterCode)182, 12);
        // Category 13, the highest value used, holds 2 codes; no entry uses 0 or a negative
        // category.
        categories.Add((CharacterCode)209, 13);
        categories.Add((CharacterCode)210, 13);
    }
    
    /// <summary>
    /// Resolves the name to a code through TypeCodeRegistry, then defers to GetCategoryByCode, so a
    /// name whose code has no entry also yields -1.
    /// </summary>
    public int GetCategoryByName(string name)
    {
        var code=TypeCodeRegistry.GetTypeCode(name);
        return this.GetCategoryByCode(code);
    }
    /// <summary>
    /// Returns the category for a known code, or -1 when the code has no entry; -1 cannot collide
    /// with a real category because every stored value is between 1 and 13.
    /// </summary>
    public int GetCategoryByCode(CharacterCode code)
    {
        if(!categories.ContainsKey(code))
            return -1;
        return categories[code];
    }
    /// <summary>
    /// Scans every entry and collects codes whose value equals the category; an unused category
    /// such as 0 or -1 gives an empty array, not null. Codes come out in dictionary enumeration
    /// order rather than sorted by value, and each call allocates a new array.
    /// </summary>
    public CharacterCode[] GetCodesInCategory(int category)
    {
        var codes=new List<CharacterCode>();
        foreach(var entry in categories)
        {
            if(entry.Value!=category)
                continue;
            codes.Add(entry.Key);
        }
        return codes.ToArray();
    }
}
