/*
 * Keeps a workbook's list of named CellStyle3 entries, prunes the ones nothing refers to, and
 * builds built-in table and pivot styles on demand through per-style factory methods. The
 * collection tracks a default style name, stored either as a BuiltInTableStyle value or as a raw
 * string. RemoveUnreferenced gathers names from that default, from every worksheet's pivotTables
 * and images, and from the workbook's bcxt and bcxp lists, then drops entries whose names are not
 * among them. The same file holds a small read-only value wrapper, a TableStyleDefinition that
 * fixes its base-class parameters and packs IPoint coordinate pairs into one ulong array, and a
 * process-wide DPI cache that is filled lazily under a lock.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class StyleCollection : System.Collections.CollectionBase
{
    /// <summary>
    /// Owning workbook, set once by the constructor; RemoveUnreferenced walks it for referenced
    /// names and every factory call in GetTableStyle and GetPivotStyle passes it on.
    /// </summary>
    [TrackedAttribute]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Workbook3 workbook;

    /// <summary>
    /// Holds either a BuiltInTableStyle value or a string, never both; ResolveStyleName checks the
    /// runtime type to decide which form it has.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object styleName = BuiltInTableStyle.TableStyleMedium9;
    /// <summary>
    /// Only GetCustomName and SetCustomName use this value; nothing else in the class reads it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string customName = StringPool.Lookup(-188062777);

    /// <summary>
    /// Starts with the default style field set to TableStyleMedium9 and no entries.
    /// </summary>
    internal StyleCollection(Workbook3 a)
    {
        workbook = a;
    }

    /// <summary>
    /// A null field gives null, a stored string is returned unchanged, and a stored enum value is
    /// turned back into a name by StyleConverter.apdi.
    /// </summary>
    public string ResolveStyleName()
    {
        return (styleName == null) ? null : ((styleName is string) ? ((string)styleName) : StyleConverter.apdi((BuiltInTableStyle)styleName));
    }

    /// <summary>
    /// StyleConverter.apdi parses the name first. Only a result other than Custom and other than
    /// the enum's zero value is kept as an enum. Any other name is kept as the exact string passed
    /// in, so ResolveStyleName can still return it. For example, a name that apdi maps to
    /// TableStyleLight1 is stored as that enum value.
    /// </summary>
    public void SetStyleName(string a)
    {
        BuiltInTableStyle dsz = StyleConverter.apdi(a);
        if (dsz != BuiltInTableStyle.Custom && dsz != 0)
        {
            styleName = dsz;
        }
        else
        {
            styleName = a;
        }
    }

    public string GetCustomName()
    {
        return customName;
    }

    public void SetCustomName(string a)
    {
        customName = a;
    }

    /// <summary>
    /// An empty list returns at once, so the workbook is not scanned when there is nothing to
    /// prune.
    /// </summary>
    internal void RemoveUnreferenced()
    {
        if (InnerList.Count < 1)
        {
            return;
        }

        // Used as a set of referenced names: only the keys matter, and assigning the same key
        // twice just overwrites it, so duplicates collapse. Hashtable's default string comparison
        // is exact and case-sensitive.
        Hashtable hashtable = new Hashtable();

        // The collection's own default style name counts as a reference, so the entry it names
        // survives pruning.
        string name;
        name = ResolveStyleName();
        if (!string.IsNullOrEmpty(name))
        {
            hashtable[name] = string.Empty;
        }
        // Each worksheet contributes the style names of its pivotTables and images; a null list on
        // a sheet is skipped rather than enumerated.
        foreach (Worksheet3 pivotTableStyleCollection in workbook)
        {
            if (pivotTableStyleCollection.pivotTables != null)
            {
                foreach (Table pivotTableStyleElement in pivotTableStyleCollection.pivotTables)
                {
                    name = pivotTableStyleElement.GetTableStyleName();
                    if (!string.IsNullOrEmpty(name))
                    {
                        hashtable[name] = string.Empty;
                    }
                }
            }
            if (pivotTableStyleCollection.images != null)
            {
                foreach (SheetGraphic table in pivotTableStyleCollection.images)
                {
                    name = table.GetStyleName();
                    if (!string.IsNullOrEmpty(name))
                    {
                        hashtable[name] = string.Empty;
                    }
                }
            }
        }
        // bcxt() is called once for the null check and again for the loop; names come from each
        // Block's bfgt().
        if (workbook.bcxt() != null)
        {
            foreach (Block slicerStyle in workbook.bcxt())
            {
                name = slicerStyle.bfgt();
                if (!string.IsNullOrEmpty(name))
                {
                    hashtable[name] = string.Empty;
                }
            }
        }
        // bcxp() is handled like bcxt(), taking each SheetBinding's GetName().
        if (workbook.bcxp() != null)
        {
            foreach (SheetBinding timelineStyle in workbook.bcxp())
            {
                name = timelineStyle.GetName();
                if (!string.IsNullOrEmpty(name))
                {
                    hashtable[name] = string.Empty;
                }
            }
        }
        // With no referenced names at all, every entry is unreferenced, so the whole list is
        // cleared in one step instead of being walked.
        if (hashtable.Count < 1)
        {
            Clear();
            return;
        }
        // Walks from the last index down so that RemoveAt shifts only items already visited. For
        // example, with 3 entries where index 1 is unreferenced, indexes 2, 1 and 0 are checked
        // and index 0 stays in place. RemoveAt goes through CollectionBase, so its OnRemove hooks
        // run for each removal.
        for (int num = InnerList.Count - 1; num > -1; num--)
        {
            CellStyle3 tableStyle = (CellStyle3)InnerList[num];
            if (tableStyle == null)
            {
                RemoveAt(num);
            }
            else
            {
                // An entry is also dropped when its own name is null or empty, because such a name
                // can never match a collected key.
                name = tableStyle.bqzn();
                if (string.IsNullOrEmpty(name) || !hashtable.ContainsKey(name))
                {
                    RemoveAt(num);
                }
            }
        }
    }

    /// <summary>
    /// Returns the same workbook that was passed to the constructor.
    /// </summary>
    internal Workbook3 GetOwner()
    {
        return workbook;
    }

    /// <summary>
    /// Appends a new entry after calling bqzm(false) on it, and returns its index. The item goes
    /// straight into InnerList, so CollectionBase's OnInsert hooks are not run. Since it is
    /// appended last, Count - 1 is its position; for example, adding to a list of 4 returns 4.
    /// </summary>
    public int AddItem(string a)
    {
        CellStyle3 tableStyle = new CellStyle3(this, a);
        tableStyle.bqzm(false);
        InnerList.Add(tableStyle);
        return Count - 1;
    }

    /// <summary>
    /// Same append as AddItem, except that the flag call made on the new entry is bqzn(false)
    /// instead of bqzm(false).
    /// </summary>
    public int AddLocked(string a)
    {
        CellStyle3 tableStyle = new CellStyle3(this, a);
        tableStyle.bqzn(false);
        InnerList.Add(tableStyle);
        return Count - 1;
    }

    /// <summary>
    /// Appends an entry with no flag call, keeping whatever state CellStyle3's constructor gives
    /// it, and returns its index.
    /// </summary>
    internal int AddEntry(string a)
    {
        CellStyle3 item = new CellStyle3(this, a);
        InnerList.Add(item);
        return Count - 1;
    }

    /// <summary>
    /// Reads straight from InnerList. An index outside 0..Count-1 makes ArrayList throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [IndexerName("Item")]
    public CellStyle3 this[int a] => (CellStyle3)InnerList[a];

    /// <summary>
    /// Linear scan in insertion order using StringHelpers.EqualsIgnoreCase on each entry's bqzn()
    /// name. The first match wins, so duplicates later in the list are never returned, and a miss
    /// gives null.
    /// </summary>
    public CellStyle3 FindByName(string a)
    {
        for (int i = 0; i < InnerList.Count; i++)
        {
            CellStyle3 tableStyle = (CellStyle3)InnerList[i];
            if (StringHelpers.EqualsIgnoreCase(tableStyle.bqzn(), a))
            {
                return tableStyle;
            }
        }

        return null;
    }

    /// <summary>
    /// Each built-in value maps to its own TableStyleFactory method, which is handed the workbook.
    /// Custom and any value not listed fall to the default case and return null, so callers must
    /// handle a null result.
    /// </summary>
    public CellStyle3 GetTableStyle(BuiltInTableStyle a)
    {
        switch (a)
        {
            case BuiltInTableStyle.TableStyleLight1:
                return TableStyleFactory.afio(workbook);
            case BuiltInTableStyle.TableStyleLight2:
                return TableStyleFactory.afip(workbook);
            case BuiltInTableStyle.TableStyleLight3:
                return TableStyleFactory.afiq(workbook);
            case BuiltInTableStyle.TableStyleLight4:
                return TableStyleFactory.afir(workbook);
            case BuiltInTableStyle.TableStyleLight5:
                return TableStyleFactory.afis(workbook);
            case BuiltInTableStyle.TableStyleLight6:
                return TableStyleFactory.afit(workbook);
            case BuiltInTableStyle.TableStyleLight7:
                return TableStyleFactory.afiu(workbook);
            case BuiltInTableStyle.TableStyleLight8:
                return TableStyleFactory.afiv(workbook);
            case BuiltInTableStyle.TableStyleLight9:
                return TableStyleFactory.afiw(workbook);
            case BuiltInTableStyle.TableStyleLight10:
                return TableStyleFactory.afix(workbook);
            case BuiltInTableStyle.TableStyleLight11:
                return TableStyleFactory.afiy(workbook);
            case BuiltInTableStyle.TableStyleLight12:
                return TableStyleFactory.afiz(workbook);
            case BuiltInTableStyle.TableStyleLight13:
                return TableStyleFactory.afja(workbook);
            case BuiltInTableStyle.TableStyleLight14:
                return TableStyleFactory.afjb(workbook);
            case BuiltInTableStyle.TableStyleLight15:
                return TableStyleFactory.afjc(workbook);
            case BuiltInTableStyle.TableStyleLight16:
                return TableStyleFactory.afjd(workbook);
            case BuiltInTableStyle.TableStyleLight17:
                return TableStyleFactory.afje(workbook);
            case BuiltInTableStyle.TableStyleLight18:
                return TableStyleFactory.afjf(workbook);
            case BuiltInTableStyle.TableStyleLight19:
                return TableStyleFactory.afjg(workbook);
            case BuiltInTableStyle.TableStyleLight20:
                return TableStyleFactory.afjh(workbook);
            case BuiltInTableStyle.TableStyleLight21:
                return TableStyleFactory.afji(workbook);
            case BuiltInTableStyle.TableStyleMedium1:
                return TableStyleFactory.afjj(workbook);
            case BuiltInTableStyle.TableStyleMedium2:
                return TableStyleFactory.afjk(workbook);
            case BuiltInTableStyle.TableStyleMedium3:
                return TableStyleFactory.afjl(workbook);
            case BuiltInTableStyle.TableStyleMedium4:
                return TableStyleFactory.afjm(workbook);
            case BuiltInTableStyle.TableStyleMedium5:
                return TableStyleFactory.afjn(workbook);
            case BuiltInTableStyle.TableStyleMedium6:
                return TableStyleFactory.afjo(workbook);
            case BuiltInTableStyle.TableStyleMedium7:
                return TableStyleFactory.afjp(workbook);
            case BuiltInTableStyle.TableStyleMedium8:
                return TableStyleFactory.afjq(workbook);
            case BuiltInTableStyle.TableStyleMedium9:
                return TableStyleFactory.afjr(workbook);
            case BuiltInTableStyle.TableStyleMedium10:
                return TableStyleFactory.afjs(workbook);
            case BuiltInTableStyle.TableStyleMedium11:
                return TableStyleFactory.afjt(workbook);
            case BuiltInTableStyle.TableStyleMedium12:
                return TableStyleFactory.afju(workbook);
            case BuiltInTableStyle.TableStyleMedium13:
                return TableStyleFactory.afjv(workbook);
            case BuiltInTableStyle.TableStyleMedium14:
                return TableStyleFactory.afjw(workbook);
            case BuiltInTableStyle.TableStyleMedium15:
                return TableStyleFactory.afjx(workbook);
            case BuiltInTableStyle.TableStyleMedium16:
                return TableStyleFactory.afjy(workbook);
            case BuiltInTableStyle.TableStyleMedium17:
                return TableStyleFactory.afjz(workbook);
            case BuiltInTableStyle.TableStyleMedium18:
                return TableStyleFactory.afka(workbook);
            case BuiltInTableStyle.TableStyleMedium19:
                return TableStyleFactory.afkb(workbook);
            case BuiltInTableStyle.TableStyleMedium20:
                return TableStyleFactory.afkc(workbook);
            case BuiltInTableStyle.TableStyleMedium21:
                return TableStyleFactory.afke(workbook);
            case BuiltInTableStyle.TableStyleMedium22:
                return TableStyleFactory.afkd(workbook);
            case BuiltInTableStyle.TableStyleMedium23:
                return TableStyleFactory.afkf(workbook);
            case BuiltInTableStyle.TableStyleMedium24:
                return TableStyleFactory.afkg(workbook);
            case BuiltInTableStyle.TableStyleMedium25:
                return TableStyleFactory.afkh(workbook);
            case BuiltInTableStyle.TableStyleMedium26:
                return TableStyleFactory.afki(workbook);
            case BuiltInTableStyle.TableStyleMedium27:
                return TableStyleFactory.afkj(workbook);
            case BuiltInTableStyle.TableStyleMedium28:
                return TableStyleFactory.afkk(workbook);
            case BuiltInTableStyle.TableStyleDark1:
                return TableStyleFactory.afkl(workbook);
            case BuiltInTableStyle.TableStyleDark2:
                return TableStyleFactory.afkm(workbook);
            case BuiltInTableStyle.TableStyleDark3:
                return TableStyleFactory.afkn(workbook);
            case BuiltInTableStyle.TableStyleDark4:
                return TableStyleFactory.afko(workbook);
            case BuiltInTableStyle.TableStyleDark5:
                return TableStyleFactory.afkp(workbook);
            case BuiltInTableStyle.TableStyleDark6:
                return TableStyleFactory.afkq(workbook);
            case BuiltInTableStyle.TableStyleDark7:
                return TableStyleFactory.afkr(workbook);
            case BuiltInTableStyle.TableStyleDark8:
                return TableStyleFactory.afks(workbook);
            case BuiltInTableStyle.TableStyleDark9:
                return TableStyleFactory.afkt(workbook);
            case BuiltInTableStyle.TableStyleDark10:
                return TableStyleFactory.afku(workbook);
            case BuiltInTableStyle.TableStyleDark11:
                return TableStyleFactory.afkv(workbook);
            default:
                return null;
        }
    }

    /// <summary>
    /// Same pattern as GetTableStyle but for pivot styles. PivotTableStyle.None has its own factory
    /// call, so only values that are not listed return null.
    /// </summary>
    internal CellStyle3 GetPivotStyle(PivotTableStyle a)
    {
        switch (a)
        {
            case PivotTableStyle.PivotTableStyleLight1:
                return PivotStyleFactory.azmv(workbook);
            case PivotTableStyle.PivotTableStyleLight2:
                return PivotStyleFactory.azng(workbook);
            case PivotTableStyle.PivotTableStyleLight3:
                return PivotStyleFactory.aznq(workbook);
            case PivotTableStyle.PivotTableStyleLight4:
                return PivotStyleFactory.aznr(workbook);
            case PivotTableStyle.PivotTableStyleLight5:
                return PivotStyleFactory.azns(workbook);
            case PivotTableStyle.PivotTableStyleLight6:
                return PivotStyleFactory.aznt(workbook);
            case PivotTableStyle.PivotTableStyleLight7:
                return PivotStyleFactory.aznu(workbook);
            case PivotTableStyle.PivotTableStyleLight8:
                return PivotStyleFactory.aznv(workbook);
            case PivotTableStyle.PivotTableStyleLight9:
                return PivotStyleFactory.aznw(workbook);
            case PivotTableStyle.PivotTableStyleLight10:
                return PivotStyleFactory.azmw(workbook);
            case PivotTableStyle.PivotTableStyleLight11:
                return PivotStyleFactory.azmx(workbook);
            case PivotTableStyle.PivotTableStyleLight12:
                return PivotStyleFactory.azmy(workbook);
            case PivotTableStyle.PivotTableStyleLight13:
                return PivotStyleFactory.azmz(workbook);
            case PivotTableStyle.PivotTableStyleLight14:
                return PivotStyleFactory.azna(workbook);
            case PivotTableStyle.PivotTableStyleLight15:
                return PivotStyleFactory.aznb(workbook);
            case PivotTableStyle.PivotTableStyleLight16:
                return PivotStyleFactory.aznc(workbook);
            case PivotTableStyle.PivotTableStyleLight17:
                return PivotStyleFactory.aznd(workbook);
            case PivotTableStyle.PivotTableStyleLight18:
                return PivotStyleFactory.azne(workbook);
            case PivotTableStyle.PivotTableStyleLight19:
                return PivotStyleFactory.aznf(workbook);
            case PivotTableStyle.PivotTableStyleLight20:
                return PivotStyleFactory.aznh(workbook);
            case PivotTableStyle.PivotTableStyleLight21:
                return PivotStyleFactory.azni(workbook);
            case PivotTableStyle.PivotTableStyleLight22:
                return PivotStyleFactory.aznj(workbook);
            case PivotTableStyle.PivotTableStyleLight23:
                return PivotStyleFactory.aznk(workbook);
            case PivotTableStyle.PivotTableStyleLight24:
                return PivotStyleFactory.aznl(workbook);
            case PivotTableStyle.PivotTableStyleLight25:
                return PivotStyleFactory.aznm(workbook);
            case PivotTableStyle.PivotTableStyleLight26:
                return PivotStyleFactory.aznn(workbook);
            case PivotTableStyle.PivotTableStyleLight27:
                return PivotStyleFactory.azno(workbook);
            case PivotTableStyle.PivotTableStyleLight28:
                return PivotStyleFactory.aznp(workbook);
            case PivotTableStyle.PivotTableStyleMedium1:
                return PivotStyleFactory.aznx(workbook);
            case PivotTableStyle.PivotTableStyleMedium2:
                return PivotStyleFactory.azoi(workbook);
            case PivotTableStyle.PivotTableStyleMedium3:
                return PivotStyleFactory.azos(workbook);
            case PivotTableStyle.PivotTableStyleMedium4:
                return PivotStyleFactory.azot(workbook);
            case PivotTableStyle.PivotTableStyleMedium5:
                return PivotStyleFactory.azou(workbook);
            case PivotTableStyle.PivotTableStyleMedium6:
                return PivotStyleFactory.azov(workbook);
            case PivotTableStyle.PivotTableStyleMedium7:
                return PivotStyleFactory.azow(workbook);
            case PivotTableStyle.PivotTableStyleMedium8:
                return PivotStyleFactory.azox(workbook);
            case PivotTableStyle.PivotTableStyleMedium9:
                return PivotStyleFactory.azoy(workbook);
            case PivotTableStyle.PivotTableStyleMedium10:
                return PivotStyleFactory.azny(workbook);
            case PivotTableStyle.PivotTableStyleMedium11:
                return PivotStyleFactory.aznz(workbook);
            case PivotTableStyle.PivotTableStyleMedium12:
                return PivotStyleFactory.azoa(workbook);
            case PivotTableStyle.PivotTableStyleMedium13:
                return PivotStyleFactory.azob(workbook);
            case PivotTableStyle.PivotTableStyleMedium14:
                return PivotStyleFactory.azoc(workbook);
            case PivotTableStyle.PivotTableStyleMedium15:
                return PivotStyleFactory.azod(workbook);
            case PivotTableStyle.PivotTableStyleMedium16:
                return PivotStyleFactory.azoe(workbook);
            case PivotTableStyle.PivotTableStyleMedium17:
                return PivotStyleFactory.azof(workbook);
            case PivotTableStyle.PivotTableStyleMedium18:
                return PivotStyleFactory.azog(workbook);
            case PivotTableStyle.PivotTableStyleMedium19:
                return PivotStyleFactory.azoh(workbook);
            case PivotTableStyle.PivotTableStyleMedium20:
                return PivotStyleFactory.azoj(workbook);
            case PivotTableStyle.PivotTableStyleMedium21:
                return PivotStyleFactory.azok(workbook);
            case PivotTableStyle.PivotTableStyleMedium22:
                return PivotStyleFactory.azol(workbook);
            case PivotTableStyle.PivotTableStyleMedium23:
                return PivotStyleFactory.azom(workbook);
            case PivotTableStyle.PivotTableStyleMedium24:
                return PivotStyleFactory.azon(workbook);
            case PivotTableStyle.PivotTableStyleMedium25:
                return PivotStyleFactory.azoo(workbook);
            case PivotTableStyle.PivotTableStyleMedium26:
                return PivotStyleFactory.azop(workbook);
            case PivotTableStyle.PivotTableStyleMedium27:
                return PivotStyleFactory.azoq(workbook);
            case PivotTableStyle.PivotTableStyleMedium28:
                return PivotStyleFactory.azor(workbook);
            case PivotTableStyle.PivotTableStyleDark1:
                return PivotStyleFactory.azlt(workbook);
            case PivotTableStyle.PivotTableStyleDark2:
                return PivotStyleFactory.azme(workbook);
            case PivotTableStyle.PivotTableStyleDark3:
                return PivotStyleFactory.azmo(workbook);
            case PivotTableStyle.PivotTableStyleDark4:
                return PivotStyleFactory.azmp(workbook);
            case PivotTableStyle.PivotTableStyleDark5:
                return PivotStyleFactory.azmq(workbook);
            case PivotTableStyle.PivotTableStyleDark6:
                return PivotStyleFactory.azmr(workbook);
            case PivotTableStyle.PivotTableStyleDark7:
                return PivotStyleFactory.azms(workbook);
            case PivotTableStyle.PivotTableStyleDark8:
                return PivotStyleFactory.azmt(workbook);
            case PivotTableStyle.PivotTableStyleDark9:
                return PivotStyleFactory.azmu(workbook);
            case PivotTableStyle.PivotTableStyleDark10:
                return PivotStyleFactory.azlu(workbook);
            case PivotTableStyle.PivotTableStyleDark11:
                return PivotStyleFactory.azlv(workbook);
            case PivotTableStyle.PivotTableStyleDark12:
                return PivotStyleFactory.azlw(workbook);
            case PivotTableStyle.PivotTableStyleDark13:
                return PivotStyleFactory.azlx(workbook);
            case PivotTableStyle.PivotTableStyleDark14:
                return PivotStyleFactory.azly(workbook);
            case PivotTableStyle.PivotTableStyleDark15:
                return PivotStyleFactory.azlz(workbook);
            case PivotTableStyle.PivotTableStyleDark16:
                return PivotStyleFactory.azma(workbook);
            case PivotTableStyle.PivotTableStyleDark17:
                return PivotStyleFactory.azmb(workbook);
            case PivotTableStyle.PivotTableStyleDark18:
                return PivotStyleFactory.azmc(workbook);
            case PivotTableStyle.PivotTableStyleDark19:
                return PivotStyleFactory.azmd(workbook);
            case PivotTableStyle.PivotTableStyleDark20:
                return PivotStyleFactory.azmf(workbook);
            case PivotTableStyle.PivotTableStyleDark21:
                return PivotStyleFactory.azmg(workbook);
            case PivotTableStyle.PivotTableStyleDark22:
                return PivotStyleFactory.azmh(workbook);
            case PivotTableStyle.PivotTableStyleDark23:
                return PivotStyleFactory.azmi(workbook);
            case PivotTableStyle.PivotTableStyleDark24:
                return PivotStyleFactory.azmj(workbook);
            case PivotTableStyle.PivotTableStyleDark25:
                return PivotStyleFactory.azmk(workbook);
            case PivotTableStyle.PivotTableStyleDark26:
                return PivotStyleFactory.azml(workbook);
            case PivotTableStyle.PivotTableStyleDark27:
                return PivotStyleFactory.azmm(workbook);
            case PivotTableStyle.PivotTableStyleDark28:
                return PivotStyleFactory.azmn(workbook);
            case PivotTableStyle.None:
                return PivotStyleFactory.azls(workbook);
            default:
                return null;
        }
    }
}

/// <summary>
/// Wraps a single object that is set at construction; there is no setter, so the reference held
/// cannot change afterward.
/// </summary>
internal sealed class ValueHolder5
{
    private object value;

    internal ValueHolder5(object a)
    {
        value = a;
    }

    public object GetValue()
    {
        return value;
    }
}

/// <summary>
/// Passes four fixed integers to BlockCipherBase and reports the same values through
/// GetTypeId/GetIdValue, GetLevelCount, GetColumnCount and GetStripeCount, so a change to one must
/// be matched in the others. Element creation is tied to ElementRecord, and point creation is tied
/// to CurvePoint.
/// </summary>
internal sealed class TableStyleDefinition : BlockCipherBase
{
    /// <summary>
    /// A CurvePoint built with null for both elements, created once per instance and returned by
    /// GetCache.
    /// </summary>
    protected readonly CurvePoint cache;

    /// <summary>
    /// A static one-entry array whose element is built from BigNumber2.anva.
    /// </summary>
    private static readonly FieldElement2[] defaultElements = new FieldElement2[] { new ElementRecord(BigNumber2.anva) };

    /// <summary>
    /// bhhw and bhhx are built from pooled strings decoded by ByteEncoder2.akki, with a sign
    /// argument of 1. bhhv goes through CreateElement, so it is an ElementRecord, while bhhx stays
    /// a plain BigNumber2. bhhz is set to 6, the only value that IsDefaultId accepts.
    /// </summary>
    public TableStyleDefinition()
        : base(163, 3, 6, 7)
    {
        cache = new CurvePoint(this, null, null);
        bhhv = CreateElement(BigNumber2.anva);
        bhhw = CreateElement(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188318058))));
        bhhx = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188321482)));
        bhhy = BigNumber2.anvb;
        bhhz = 6;
    }

    /// <summary>
    /// Each call returns a new, separately built definition, so no cache is shared between them.
    /// </summary>
    protected override FieldContext CreateInstance()
    {
        return new TableStyleDefinition();
    }

    /// <summary>
    /// True only for 6, the same value the constructor stores in bhhz; every other id gives false.
    /// </summary>
    public override bool IsDefaultId(int a)
    {
        if (a == 6)
        {
            return true;
        }

        return false;
    }

    [SpecialName]
    public override IPoint GetCache()
    {
        return cache;
    }

    [SpecialName]
    public override int GetTypeId()
    {
        return 163;
    }

    /// <summary>
    /// Every element this definition creates is an ElementRecord; CreateDataSource relies on this
    /// when it casts the coordinates it reads.
    /// </summary>
    public override FieldElement2 CreateElement(BigNumber2 a)
    {
        return new ElementRecord(a);
    }

    /// <summary>
    /// Passes the two elements and the flag straight to the CurvePoint constructor, tied to this
    /// definition.
    /// </summary>
    protected internal override IPoint CreateFormat(FieldElement2 a, FieldElement2 b, bool e)
    {
        return new CurvePoint(this, a, b, e);
    }

    /// <summary>
    /// Like CreateFormat, but also passes the extra element array e to CurvePoint.
    /// </summary>
    protected internal override IPoint CreateFormatWithStyles(FieldElement2 a, FieldElement2 b, FieldElement2[] e, bool g)
    {
        return new CurvePoint(this, a, b, e, g);
    }

    [SpecialName]
    public override bool IsVolatile()
    {
        return false;
    }

    public int GetIdValue()
    {
        return 163;
    }

    public bool IsHidden()
    {
        return false;
    }

    public int GetLevelCount()
    {
        return 3;
    }

    public int GetColumnCount()
    {
        return 6;
    }

    public int GetStripeCount()
    {
        return 7;
    }

    /// <summary>
    /// Reserves six ulongs per point: three for the element from brqz() and three for the element
    /// from brra(), written one after the other. For example, with length 2, the array holds 12
    /// values; the first point uses slots 0–5 and the second uses slots 6–11. Points come from
    /// p[offset] through p[offset + length - 1], and each coordinate must be an ElementRecord or
    /// the cast throws.
    /// </summary>
    public override Buffers CreateDataSource(IPoint[] p, int offset, int length)
    {
        ulong[] array = new ulong[length * 3 * 2];
        int num = 0;
        for (int i = 0; i < length; i++)
        {
            IPoint p2 = p[offset + i];
            ArrayOps3.qjf(((ElementRecord)p2.brqz()).bgwk, 0, array, num);
            num += 3;

            ArrayOps3.qjf(((ElementRecord)p2.brra()).bgwk, 0, array, num);
            num += 3;
        }

        // The data source receives the point count, not the array length, which is six times
        // larger.
        return new PackedDataSource(this, array, length);
    }

    /// <summary>
    /// Holds the packed array from CreateDataSource together with its owner and the number of
    /// points it covers.
    /// </summary>
    private sealed class PackedDataSource : DataSourceBase
    {
        private readonly TableStyleDefinition owner;
        private readonly ulong[] values;
        private readonly int count;

        internal PackedDataSource(TableStyleDefinition a, ulong[] b, int e)
        {
            owner = a;
            values = b;
            count = e;
        }
    }
}

/// <summary>
/// Caches one DPI value for the whole process. Zero marks the value as not yet known, so either
/// GetDpi's measurement or TrySetDpi fills it the first time.
/// </summary>
internal sealed class DpiHelper
{
    /// <summary>
    /// Fallback used when measuring through System.Drawing throws.
    /// </summary>
    private static readonly float defaultDpi = 96f;

    /// <summary>
    /// Zero means not set yet; both GetDpi and TrySetDpi test for this value before taking the
    /// lock.
    /// </summary>
    private static float dpi = 0f;

    private static readonly object syncRoot = new object();

    internal static float GetDefaultDpi()
    {
        return defaultDpi;
    }

    /// <summary>
    /// Checks the value once without the lock and again inside it, so only one thread measures even
    /// if several arrive at once. If MeasureDpi returned 0, the marker would stay in place and the
    /// next call would measure again.
    /// </summary>
    internal static float GetDpi()
    {
        if (dpi == 0f)
        {
            lock (syncRoot)
            {
                if (dpi == 0f)
                {
                    dpi = MeasureDpi();
                }
            }
        }

        return dpi;
    }

    /// <summary>
    /// Succeeds only while no value has been stored yet. Once GetDpi has measured or an earlier
    /// call has set a value, this returns false and leaves the cached DPI unchanged. Passing 0
    /// stores the marker itself, so the value still counts as unset.
    /// </summary>
    internal static bool TrySetDpi(float a)
    {
        if (dpi == 0f)
        {
            lock (syncRoot)
            {
                if (dpi == 0f)
                {
                    dpi = a;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Creates a 1×1 bitmap and a Graphics object from it, reads its horizontal DPI, and disposes
    /// both. Any exception, such as GDI+ being unavailable, is caught and gives the 96 default
    /// instead.
    /// </summary>
    private static float MeasureDpi()
    {
        float num;
        try
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                num = graphics.DpiX;
            }
        }
        catch
        {
            num = defaultDpi;
        }

        return num;
    }
}
