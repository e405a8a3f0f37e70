/*
 * Keeps a Hashtable of int keys to string values, with typed access through SetEntry and an int
 * indexer. LoadDefaults fills the table from pairs of resource strings. Each pair's first string
 * is parsed as an octal number to form the key, and the second string is stored as the value. Keys
 * are boxed ints, and a Hashtable compares boxed ints by value. So an entry set by a decimal key
 * and one set by an octal string reach the same slot when the numbers match: SetEntry(8, a) and
 * SetOctalKeyEntry("10", b) both write key 8, and the later call wins. Nothing here clears the
 * table, so LoadDefaults adds to or overwrites whatever entries the caller already stored.
 */
using System;
using System.Collections;

internal sealed class IntStringMap : Hashtable
{
    public IntStringMap()
    {
    }

    /// <summary>
    /// Sets typed string.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    public void SetEntry(int key, string value)
    {
        // Assigning through the base indexer adds the key if it is absent and replaces the value
        // if it is present, so a duplicate key never throws here, unlike Hashtable.Add. A null
        // value is stored as an entry whose value is null.
        base[key] = value;
    }

    /// <summary>
    /// Convenient indexer for better code reading.
    /// </summary>
    /// <param name="key">The key.</param>
    public string this[int key]
    {
        // A missing key gives null from the Hashtable, and the cast passes that null through, so
        // callers cannot tell a missing key from a key stored with a null value. A value stored as
        // a non-string through the base object indexer would throw InvalidCastException at this
        // cast.
        get => (string)base[key];
        // This writes the same base slot as SetEntry, so the two setters can be used
        // interchangeably.
        set => base[key] = value;
    }

    /// <summary>
    /// Makes 149 SetOctalKeyEntry calls, one per line, in a fixed order. Each call parses its key
    /// string in base 8 before storing, so a key string with a digit outside 0 to 7 throws
    /// FormatException partway through. Entries stored before that throw remain in the table. If
    /// two key strings parse to the same number, the later call replaces the earlier value, so the
    /// table ends with at most 149 entries. Calling the method again rewrites the same keys with
    /// the same values, and any other keys already in the table stay.
    /// </summary>
    public void LoadDefaults()
    {
        // Every call below goes through SetOctalKeyEntry, so reordering these lines changes the
        // result only where two keys parse to the same number.
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644410), ResourceStrings.GetString(-1405730916));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644404), ResourceStrings.GetString(-1405732002));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644398), ResourceStrings.GetString(-1405730908));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644392), ResourceStrings.GetString(-1405730900));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644370), ResourceStrings.GetString(-1405730892));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644364), ResourceStrings.GetString(-1405730884));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644358), ResourceStrings.GetString(-1405730876));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644352), ResourceStrings.GetString(-1405730868));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644330), ResourceStrings.GetString(-1405730860));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644324), ResourceStrings.GetString(-1405730852));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644318), ResourceStrings.GetString(-1405730844));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644312), ResourceStrings.GetString(-1405730836));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644290), ResourceStrings.GetString(-1405730828));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644540), ResourceStrings.GetString(-1405731979));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644534), ResourceStrings.GetString(-1405730820));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644528), ResourceStrings.GetString(-1405731068));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644506), ResourceStrings.GetString(-1405731060));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644500), ResourceStrings.GetString(-1405733749));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644494), ResourceStrings.GetString(-1405733754));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644488), ResourceStrings.GetString(-1405731052));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644466), ResourceStrings.GetString(-1405731044));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644460), ResourceStrings.GetString(-1405731036));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644454), ResourceStrings.GetString(-1405731028));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644448), ResourceStrings.GetString(-1405731020));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644426), ResourceStrings.GetString(-1405731012));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644420), ResourceStrings.GetString(-1405731004));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644158), ResourceStrings.GetString(-1405730996));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644152), ResourceStrings.GetString(-1405730988));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644130), ResourceStrings.GetString(-1405730980));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644124), ResourceStrings.GetString(-1405730972));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644118), ResourceStrings.GetString(-1405732652));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644112), ResourceStrings.GetString(-1405731933));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644090), ResourceStrings.GetString(-1405733713));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644084), ResourceStrings.GetString(-1405731517));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644078), ResourceStrings.GetString(-1405732711));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644072), ResourceStrings.GetString(-1405732413));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644050), ResourceStrings.GetString(-1405731199));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644044), ResourceStrings.GetString(-1405730921));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644038), ResourceStrings.GetString(-1405732644));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644288), ResourceStrings.GetString(-1405730950));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644266), ResourceStrings.GetString(-1405732436));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644260), ResourceStrings.GetString(-1405732452));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644254), ResourceStrings.GetString(-1405732430));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644248), ResourceStrings.GetString(-1405730964));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644226), ResourceStrings.GetString(-1405732726));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644220), ResourceStrings.GetString(-1405731875));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644214), ResourceStrings.GetString(-1405732351));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644208), ResourceStrings.GetString(-1405732636));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644186), ResourceStrings.GetString(-1405732039));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644180), ResourceStrings.GetString(-1405732073));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644174), ResourceStrings.GetString(-1405732383));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644168), ResourceStrings.GetString(-1405731913));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643890), ResourceStrings.GetString(-1405731257));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643884), ResourceStrings.GetString(-1405731161));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643878), ResourceStrings.GetString(-1405732557));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643872), ResourceStrings.GetString(-1405732628));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643850), ResourceStrings.GetString(-1405732157));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643844), ResourceStrings.GetString(-1405732140));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643838), ResourceStrings.GetString(-1405731855));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643832), ResourceStrings.GetString(-1405731540));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643810), ResourceStrings.GetString(-1405731871));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643804), ResourceStrings.GetString(-1405733708));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643798), ResourceStrings.GetString(-1405732620));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643792), ResourceStrings.GetString(-1405731284));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644026), ResourceStrings.GetString(-1405732253));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644020), ResourceStrings.GetString(-1405732019));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644014), ResourceStrings.GetString(-1405732162));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405644008), ResourceStrings.GetString(-1405731218));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643986), ResourceStrings.GetString(-1405731333));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643980), ResourceStrings.GetString(-1405732400));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643974), ResourceStrings.GetString(-1405732612));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643968), ResourceStrings.GetString(-1405732192));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643946), ResourceStrings.GetString(-1405731313));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643940), ResourceStrings.GetString(-1405732183));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643934), ResourceStrings.GetString(-1405732580));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643928), ResourceStrings.GetString(-1405731080));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405643906), ResourceStrings.GetString(-1405732601));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621116), ResourceStrings.GetString(-1405737288));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621110), ResourceStrings.GetString(-1405733662));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621104), ResourceStrings.GetString(-1405731937));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621082), ResourceStrings.GetString(-1405731214));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621076), ResourceStrings.GetString(-1405732497));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621070), ResourceStrings.GetString(-1405732266));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621064), ResourceStrings.GetString(-1405732485));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621042), ResourceStrings.GetString(-1405732201));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621036), ResourceStrings.GetString(-1405732860));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621030), ResourceStrings.GetString(-1405732071));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621024), ResourceStrings.GetString(-1405731157));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621002), ResourceStrings.GetString(-1405732852));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620996), ResourceStrings.GetString(-1405732844));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621246), ResourceStrings.GetString(-1405732836));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621240), ResourceStrings.GetString(-1405732828));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621218), ResourceStrings.GetString(-1405731237));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621212), ResourceStrings.GetString(-1405733689));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621206), ResourceStrings.GetString(-1405732820));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621200), ResourceStrings.GetString(-1405731896));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621178), ResourceStrings.GetString(-1405732812));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621172), ResourceStrings.GetString(-1405731280));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621166), ResourceStrings.GetString(-1405731553));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621160), ResourceStrings.GetString(-1405732804));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621138), ResourceStrings.GetString(-1405733667));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621132), ResourceStrings.GetString(-1405732044));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405621126), ResourceStrings.GetString(-1405731112));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620864), ResourceStrings.GetString(-1405731993));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620842), ResourceStrings.GetString(-1405733744));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620836), ResourceStrings.GetString(-1405733688));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620830), ResourceStrings.GetString(-1405732796));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620824), ResourceStrings.GetString(-1405732111));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620802), ResourceStrings.GetString(-1405731488));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620796), ResourceStrings.GetString(-1405731472));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620790), ResourceStrings.GetString(-1405731535));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620784), ResourceStrings.GetString(-1405731140));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620762), ResourceStrings.GetString(-1405732124));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620756), ResourceStrings.GetString(-1405732238));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620750), ResourceStrings.GetString(-1405731184));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620744), ResourceStrings.GetString(-1405732788));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620978), ResourceStrings.GetString(-1405730940));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620972), ResourceStrings.GetString(-1405731968));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620966), ResourceStrings.GetString(-1405731572));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620960), ResourceStrings.GetString(-1405732305));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620938), ResourceStrings.GetString(-1405732528));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620932), ResourceStrings.GetString(-1405732294));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620926), ResourceStrings.GetString(-1405732668));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620920), ResourceStrings.GetString(-1405731501));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620898), ResourceStrings.GetString(-1405732334));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620892), ResourceStrings.GetString(-1405732542));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620886), ResourceStrings.GetString(-1405732780));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620880), ResourceStrings.GetString(-1405732096));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620602), ResourceStrings.GetString(-1405732772));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620596), ResourceStrings.GetString(-1405732575));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620590), ResourceStrings.GetString(-1405731253));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620584), ResourceStrings.GetString(-1405731304));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620562), ResourceStrings.GetString(-1405731310));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620556), ResourceStrings.GetString(-1405731135));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620550), ResourceStrings.GetString(-1405731337));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620544), ResourceStrings.GetString(-1405732364));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620522), ResourceStrings.GetString(-1405732764));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620516), ResourceStrings.GetString(-1405731084));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620510), ResourceStrings.GetString(-1405731900));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620504), ResourceStrings.GetString(-1405731090));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620482), ResourceStrings.GetString(-1405732756));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620732), ResourceStrings.GetString(-1405732681));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620726), ResourceStrings.GetString(-1405732748));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620720), ResourceStrings.GetString(-1405732740));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620698), ResourceStrings.GetString(-1405732476));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620692), ResourceStrings.GetString(-1405732468));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620686), ResourceStrings.GetString(-1405732586));
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620680), ResourceStrings.GetString(-1405732460));
        // This is the last default entry. Entries added after it override any earlier entry with
        // the same parsed key.
        this.SetOctalKeyEntry(ResourceStrings.GetString(-1405620658), ResourceStrings.GetString(-1405731115));
    }

    /// <summary>
    /// Takes the key as octal text rather than as an int, and routes the parsed number through the
    /// typed int indexer so it lands in the same slot as SetEntry would.
    /// </summary>
    protected void SetOctalKeyEntry(string key, string value)
    {
        // Convert.ToInt32 with base 8 reads the text as octal: "17" gives 15 and "777" gives 511.
        // A null key gives 0, and an empty string throws. Text that needs more than 32 bits throws
        // OverflowException. Eleven-digit values with the top bit set, such as "37777777777", come
        // back as negative numbers, here -1, because the library reads the bits as two's
        // complement.
        int number = Convert.ToInt32(key, 8);
        this[number] = value;
    }
}
