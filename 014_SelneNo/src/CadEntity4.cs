/*
 * Builds one CAD entity record whose attributes are held in typed entry objects. The constructor
 * asks CadAttributeFactory for one entry per CadEntityAttribute code and casts each result to a
 * string, short, double, bool or Int32 entry type. Most of the entries are kept in fields. The
 * Get/Set pairs then give two kinds of access. Most unwrap an entry through GetValue52 and
 * SetValue, so a write changes the shared entry object in place, while ten pairs hand out or
 * replace the entry object itself.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadEntity4 : CadEntityWithHandles {

    /// <summary>
    /// Creates each attribute entry up front. The accessors below dereference their fields with no
    /// null check, so they rely on this constructor having set them. Each cast is checked at run
    /// time: if the factory returns an entry of another type for a code, construction throws
    /// InvalidCastException and no instance results.
    /// </summary>
    public CadEntity4() {
        // Only this first entry gets string.Empty as its third argument. Every other call that
        // passes this entity uses the same StringTable string, so Cad105 is the one entry set
        // apart by that argument.
        this.bdxd = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad105, this, string.Empty);
        // Field names do not follow code order: bdwy holds Cad002 and bdwx holds Cad070. Map
        // fields to codes by these lines, not by name. The calls run in this fixed sequence on
        // every construction, so moving one changes the order in which entries reach the factory
        // together with this instance.
        this.bdwy = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002, this, StringTable.GetString(1522671984));
        // Cad070 is created between Cad002 and Cad003 but cast to CadShortEntry. A field's type
        // follows the cast on its own line, not its position in this list.
        this.bdwx = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522671984));
        this.bdvr = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad003, this, StringTable.GetString(1522671984));
        this.bduo = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad004, this, StringTable.GetString(1522671984));
        this.bdwz = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad005, this, StringTable.GetString(1522671984));
        this.bdxa = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad006, this, StringTable.GetString(1522671984));
        this.bdxb = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad007, this, StringTable.GetString(1522671984));
        // Codes Cad040 to Cad050 are cast to CadDoubleProperty. Cad049 and Cad050 are later
        // exposed as entry objects; the other codes in this range are exposed as plain double
        // values.
        this.bdvu = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040, this, StringTable.GetString(1522671984));
        this.bdup = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, this, StringTable.GetString(1522671984));
        this.bdvg = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad042, this, StringTable.GetString(1522671984));
        this.bdvd = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad043, this, StringTable.GetString(1522671984));
        this.bdvf = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad044, this, StringTable.GetString(1522671984));
        this.bdvs = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad045, this, StringTable.GetString(1522671984));
        this.bdvc = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad046, this, StringTable.GetString(1522671984));
        this.bdwo = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad047, this, StringTable.GetString(1522671984));
        this.bdwf = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad048, this, StringTable.GetString(1522671984));
        this.bdwg = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad049, this, StringTable.GetString(1522671984));
        this.bdwh = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad050, this, StringTable.GetString(1522671984));
        // Cad069 is a short code, but it is exposed later as a CadShortEntry object rather than as
        // a short value.
        this.bdwi = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad069, this, StringTable.GetString(1522671984));
        // Cad140 to Cad148 are further double entries, each read and written as a plain double by
        // its accessor pair.
        this.bdws = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad140, this, StringTable.GetString(1522671984));
        this.bdux = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad141, this, StringTable.GetString(1522671984));
        this.bdwp = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad142, this, StringTable.GetString(1522671984));
        this.bdui = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad143, this, StringTable.GetString(1522671984));
        this.bdvm = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad144, this, StringTable.GetString(1522671984));
        this.bdwq = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad145, this, StringTable.GetString(1522671984));
        this.bdwc = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad146, this, StringTable.GetString(1522671984));
        this.bdvj = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad147, this, StringTable.GetString(1522671984));
        this.bduj = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad148, this, StringTable.GetString(1522671984));
        // Cad071 and Cad072 are short entries created the same way as the surrounding codes.
        this.bdwm = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071, this, StringTable.GetString(1522671984));
        this.bdvn = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad072, this, StringTable.GetString(1522671984));
        // Unlike every other kept entry, Cad073 and Cad074 use the two-argument factory overload
        // with AttributeDataKind.Short and without this instance. This entity is linked to each of
        // them only by the AddEntity call that follows.
        this.bdwd = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad073, AttributeDataKind.Short);
        // AddEntity runs after the field is assigned, so the object it receives is the same one
        // GetAttr073Raw later returns.
        this.AddEntity(StringTable.GetString(1522671984), this.bdwd);
        this.bdwl = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad074, AttributeDataKind.Short);
        this.AddEntity(StringTable.GetString(1522671984), this.bdwl);
        // Cad075 to Cad079 go back to the three-argument overload that passes this instance.
        this.bdvx = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad075, this, StringTable.GetString(1522671984));
        this.bdvy = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad076, this, StringTable.GetString(1522671984));
        this.bdwa = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad077, this, StringTable.GetString(1522671984));
        this.bdww = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad078, this, StringTable.GetString(1522671984));
        this.bdut = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad079, this, StringTable.GetString(1522671984));
        // Cad090 is the only code cast to CadInt32EntityProperty, and it is exposed through
        // GetAttr090 and SetAttr090 as the entry object itself.
        this.bdxc = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, StringTable.GetString(1522671984));
        // Cad170 to Cad179, and Cad270 to Cad289 below, are all short entries read and written as
        // short values.
        this.bdug = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad170, this, StringTable.GetString(1522671984));
        this.bduh = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad171, this, StringTable.GetString(1522671984));
        this.bdwk = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad172, this, StringTable.GetString(1522671984));
        this.bdvt = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad173, this, StringTable.GetString(1522671984));
        this.bdwe = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad174, this, StringTable.GetString(1522671984));
        this.bdvz = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad175, this, StringTable.GetString(1522671984));
        this.bduy = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad176, this, StringTable.GetString(1522671984));
        this.bduz = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad177, this, StringTable.GetString(1522671984));
        this.bdva = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad178, this, StringTable.GetString(1522671984));
        this.bduf = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad179, this, StringTable.GetString(1522671984));
        this.bdwu = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad270, this, StringTable.GetString(1522671984));
        this.bdvb = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad271, this, StringTable.GetString(1522671984));
        this.bdwb = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad272, this, StringTable.GetString(1522671984));
        this.bdum = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad273, this, StringTable.GetString(1522671984));
        this.bduk = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad274, this, StringTable.GetString(1522671984));
        this.bdus = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad275, this, StringTable.GetString(1522671984));
        this.bdvi = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad276, this, StringTable.GetString(1522671984));
        this.bdvo = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad277, this, StringTable.GetString(1522671984));
        this.bdve = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad278, this, StringTable.GetString(1522671984));
        this.bdwj = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad279, this, StringTable.GetString(1522671984));
        this.bdvk = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad280, this, StringTable.GetString(1522671984));
        this.bdvv = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad281, this, StringTable.GetString(1522671984));
        this.bdvw = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad282, this, StringTable.GetString(1522671984));
        this.bdwn = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad283, this, StringTable.GetString(1522671984));
        this.bdwt = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad284, this, StringTable.GetString(1522671984));
        this.bdun = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad285, this, StringTable.GetString(1522671984));
        this.bdul = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad286, this, StringTable.GetString(1522671984));
        this.bdvh = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad287, this, StringTable.GetString(1522671984));
        this.bdwv = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad288, this, StringTable.GetString(1522671984));
        this.bduq = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad289, this, StringTable.GetString(1522671984));
        // Cad290 and Cad295 are the only bool entries, and both are handed out as CadBoolEntry
        // objects rather than unwrapped.
        this.bdur = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad290, this, StringTable.GetString(1522671984));
        this.bdxe = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad295, this, StringTable.GetString(1522671984));
        // Cad340 to Cad344 are string entries read and written as plain strings.
        this.bdwr = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad340, this, StringTable.GetString(1522671984));
        this.bdvl = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad341, this, StringTable.GetString(1522671984));
        this.bduu = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad342, this, StringTable.GetString(1522671984));
        this.bduv = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad343, this, StringTable.GetString(1522671984));
        this.bduw = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad344, this, StringTable.GetString(1522671984));
        // The entries for Cad345 to Cad347 are created with this instance, but no field keeps
        // them. This class offers no accessor for them, and only what the factory does during
        // these calls remains.
        CadAttributeFactory.aseg(CadEntityAttribute.Cad345, this, StringTable.GetString(1522671984));
        CadAttributeFactory.aseg(CadEntityAttribute.Cad346, this, StringTable.GetString(1522671984));
        CadAttributeFactory.aseg(CadEntityAttribute.Cad347, this, StringTable.GetString(1522671984));
        // Cad371 and Cad372 are the last entries created, both short.
        this.bdvp = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad371, this, StringTable.GetString(1522671984));
        this.bdvq = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad372, this, StringTable.GetString(1522671984));
    }
    /// <summary>
    /// Entry accessors such as this pair hand out and take the entry object rather than its value.
    /// SetAttr105 only reassigns the field and leaves the constructor's entry untouched. For
    /// example, after var old = GetAttr105(); SetAttr105(other); the variable old still refers to
    /// the first entry, while GetAttr105() returns other. A null argument is stored and returned as
    /// is.
    /// </summary>
    public CadStringEntry GetAttr105() {
        return this.bdxd;
    }
    public void SetAttr105(CadStringEntry a) {
        this.bdxd = a;
    }
    /// <summary>
    /// The bool entries for Cad295 and Cad290 are returned as objects, so callers reach their
    /// values through the entry's own members.
    /// </summary>
    public CadBoolEntry GetAttr295() {
        return this.bdxe;
    }
    /// <summary>
    /// Replaces the field only, in the same way as SetAttr105.
    /// </summary>
    public void SetAttr295(CadBoolEntry a) {
        this.bdxe = a;
    }
    public CadBoolEntry GetAttr290() {
        return this.bdur;
    }
    public void SetAttr290(CadBoolEntry a) {
        this.bdur = a;
    }
    /// <summary>
    /// Cad005 to Cad007 are exposed as CadStringEntry objects, while Cad002 to Cad004 have plain
    /// string accessors.
    /// </summary>
    public CadStringEntry GetAttr005() {
        return this.bdwz;
    }
    public void SetAttr005(CadStringEntry a) {
        this.bdwz = a;
    }
    public CadStringEntry GetAttr006() {
        return this.bdxa;
    }
    public void SetAttr006(CadStringEntry a) {
        this.bdxa = a;
    }
    public CadStringEntry GetAttr007() {
        return this.bdxb;
    }
    public void SetAttr007(CadStringEntry a) {
        this.bdxb = a;
    }
    /// <summary>
    /// Returns the Int32 entry itself. SetAttr090 swaps the field without changing the entry built
    /// in the constructor.
    /// </summary>
    public CadInt32EntityProperty GetAttr090() {
        return this.bdxc;
    }
    public void SetAttr090(CadInt32EntityProperty a) {
        this.bdxc = a;
    }
    /// <summary>
    /// Value accessors such as this pair forward to the entry in the field. The getter returns
    /// GetValue52() and the setter calls SetValue on the same object, so anyone else holding that
    /// entry sees the change. Nothing in this file replaces these short entries, so each pair keeps
    /// working on the object the constructor created.
    /// </summary>
    public short GetAttr179() {
        return this.bduf.GetValue52();
    }
    public void SetAttr179(short a) {
        this.bduf.SetValue(a);
    }
    public short GetAttr170() {
        return this.bdug.GetValue52();
    }
    public void SetAttr170(short a) {
        this.bdug.SetValue(a);
    }
    public short GetAttr171() {
        return this.bduh.GetValue52();
    }
    public void SetAttr171(short a) {
        this.bduh.SetValue(a);
    }
    /// <summary>
    /// Double values go through CadDoubleProperty in the same way: the getter unwraps with
    /// GetValue52 and the setter passes the double to SetValue.
    /// </summary>
    public double GetAttr143() {
        return this.bdui.GetValue52();
    }
    public void SetAttr143(double a) {
        this.bdui.SetValue(a);
    }
    public double GetAttr148() {
        return this.bduj.GetValue52();
    }
    public void SetAttr148(double a) {
        this.bduj.SetValue(a);
    }
    public short GetAttr274() {
        return this.bduk.GetValue52();
    }
    public void SetAttr274(short a) {
        this.bduk.SetValue(a);
    }
    public short GetAttr286() {
        return this.bdul.GetValue52();
    }
    public void SetAttr286(short a) {
        this.bdul.SetValue(a);
    }
    public short GetAttr273() {
        return this.bdum.GetValue52();
    }
    public void SetAttr273(short a) {
        this.bdum.SetValue(a);
    }
    public short GetAttr285() {
        return this.bdun.GetValue52();
    }
    public void SetAttr285(short a) {
        this.bdun.SetValue(a);
    }
    /// <summary>
    /// String codes Cad002 to Cad004 and Cad340 to Cad344 are read and written as plain strings
    /// through their entries. Cad005 to Cad007 and Cad105 are exposed as objects instead.
    /// </summary>
    public string GetAttr004() {
        return this.bduo.GetValue52();
    }
    public void SetAttr004(string a) {
        this.bduo.SetValue(a);
    }
    public double GetAttr041() {
        return this.bdup.GetValue52();
    }
    public void SetAttr041(double a) {
        this.bdup.SetValue(a);
    }
    public short GetAttr289() {
        return this.bduq.GetValue52();
    }
    public void SetAttr289(short a) {
        this.bduq.SetValue(a);
    }
    public short GetAttr275() {
        return this.bdus.GetValue52();
    }
    public void SetAttr275(short a) {
        this.bdus.SetValue(a);
    }
    public short GetAttr079() {
        return this.bdut.GetValue52();
    }
    public void SetAttr079(short a) {
        this.bdut.SetValue(a);
    }
    /// <summary>
    /// Cad342 to Cad344 each have a plain string pair; no accessor follows them for Cad345 to
    /// Cad347.
    /// </summary>
    public string GetAttr342() {
        return this.bduu.GetValue52();
    }
    public void SetAttr342(string a) {
        this.bduu.SetValue(a);
    }
    public string GetAttr343() {
        return this.bduv.GetValue52();
    }
    public void SetAttr343(string a) {
        this.bduv.SetValue(a);
    }
    public string GetAttr344() {
        return this.bduw.GetValue52();
    }
    public void SetAttr344(string a) {
        this.bduw.SetValue(a);
    }
    public double GetAttr141() {
        return this.bdux.GetValue52();
    }
    public void SetAttr141(double a) {
        this.bdux.SetValue(a);
    }
    public short GetAttr176() {
        return this.bduy.GetValue52();
    }
    public void SetAttr176(short a) {
        this.bduy.SetValue(a);
    }
    public short GetAttr177() {
        return this.bduz.GetValue52();
    }
    public void SetAttr177(short a) {
        this.bduz.SetValue(a);
    }
    public short GetAttr178() {
        return this.bdva.GetValue52();
    }
    public void SetAttr178(short a) {
        this.bdva.SetValue(a);
    }
    public short GetAttr271() {
        return this.bdvb.GetValue52();
    }
    public void SetAttr271(short a) {
        this.bdvb.SetValue(a);
    }
    /// <summary>
    /// The getter and setter for Cad046 act on the same CadDoubleProperty instance, so a value
    /// written here is what later reads go through.
    /// </summary>
    public double GetAttr046() {
        return this.bdvc.GetValue52();
    }
    public void SetAttr046(double a) {
        this.bdvc.SetValue(a);
    }
    public double GetAttr043() {
        return this.bdvd.GetValue52();
    }
    public void SetAttr043(double a) {
        this.bdvd.SetValue(a);
    }
    public short GetAttr278() {
        return this.bdve.GetValue52();
    }
    public void SetAttr278(short a) {
        this.bdve.SetValue(a);
    }
    public double GetAttr044() {
        return this.bdvf.GetValue52();
    }
    public void SetAttr044(double a) {
        this.bdvf.SetValue(a);
    }
    public double GetAttr042() {
        return this.bdvg.GetValue52();
    }
    public void SetAttr042(double a) {
        this.bdvg.SetValue(a);
    }
    public short GetAttr287() {
        return this.bdvh.GetValue52();
    }
    public void SetAttr287(short a) {
        this.bdvh.SetValue(a);
    }
    public short GetAttr276() {
        return this.bdvi.GetValue52();
    }
    public void SetAttr276(short a) {
        this.bdvi.SetValue(a);
    }
    public double GetAttr147() {
        return this.bdvj.GetValue52();
    }
    public void SetAttr147(double a) {
        this.bdvj.SetValue(a);
    }
    public short GetAttr280() {
        return this.bdvk.GetValue52();
    }
    public void SetAttr280(short a) {
        this.bdvk.SetValue(a);
    }
    public string GetAttr341() {
        return this.bdvl.GetValue52();
    }
    public void SetAttr341(string a) {
        this.bdvl.SetValue(a);
    }
    public double GetAttr144() {
        return this.bdvm.GetValue52();
    }
    public void SetAttr144(double a) {
        this.bdvm.SetValue(a);
    }
    public short GetAttr072() {
        return this.bdvn.GetValue52();
    }
    public void SetAttr072(short a) {
        this.bdvn.SetValue(a);
    }
    public short GetAttr277() {
        return this.bdvo.GetValue52();
    }
    public void SetAttr277(short a) {
        this.bdvo.SetValue(a);
    }
    /// <summary>
    /// Cad371 and Cad372 are unwrapped to short values like the lower short codes.
    /// </summary>
    public short GetAttr371() {
        return this.bdvp.GetValue52();
    }
    public void SetAttr371(short a) {
        this.bdvp.SetValue(a);
    }
    public short GetAttr372() {
        return this.bdvq.GetValue52();
    }
    public void SetAttr372(short a) {
        this.bdvq.SetValue(a);
    }
    public string GetAttr003() {
        return this.bdvr.GetValue52();
    }
    public void SetAttr003(string a) {
        this.bdvr.SetValue(a);
    }
    public double GetAttr045() {
        return this.bdvs.GetValue52();
    }
    public void SetAttr045(double a) {
        this.bdvs.SetValue(a);
    }
    public short GetAttr173() {
        return this.bdvt.GetValue52();
    }
    public void SetAttr173(short a) {
        this.bdvt.SetValue(a);
    }
    public double GetAttr040() {
        return this.bdvu.GetValue52();
    }
    public void SetAttr040(double a) {
        this.bdvu.SetValue(a);
    }
    public short GetAttr281() {
        return this.bdvv.GetValue52();
    }
    public void SetAttr281(short a) {
        this.bdvv.SetValue(a);
    }
    public short GetAttr282() {
        return this.bdvw.GetValue52();
    }
    public void SetAttr282(short a) {
        this.bdvw.SetValue(a);
    }
    public short GetAttr075() {
        return this.bdvx.GetValue52();
    }
    public void SetAttr075(short a) {
        this.bdvx.SetValue(a);
    }
    public short GetAttr076() {
        return this.bdvy.GetValue52();
    }
    public void SetAttr076(short a) {
        this.bdvy.SetValue(a);
    }
    public short GetAttr175() {
        return this.bdvz.GetValue52();
    }
    public void SetAttr175(short a) {
        this.bdvz.SetValue(a);
    }
    public short GetAttr077() {
        return this.bdwa.GetValue52();
    }
    public void SetAttr077(short a) {
        this.bdwa.SetValue(a);
    }
    public short GetAttr272() {
        return this.bdwb.GetValue52();
    }
    public void SetAttr272(short a) {
        this.bdwb.SetValue(a);
    }
    public double GetAttr146() {
        return this.bdwc.GetValue52();
    }
    public void SetAttr146(double a) {
        this.bdwc.SetValue(a);
    }
    /// <summary>
    /// GetAttr073 returns the value of the same entry that GetAttr073Raw returns and that the
    /// constructor passed to AddEntity. SetAttr073 changes that entry in place rather than
    /// replacing it.
    /// </summary>
    public short GetAttr073() {
        return this.bdwd.GetValue52();
    }
    public void SetAttr073(short a) {
        this.bdwd.SetValue(a);
    }
    public short GetAttr174() {
        return this.bdwe.GetValue52();
    }
    public void SetAttr174(short a) {
        this.bdwe.SetValue(a);
    }
    public double GetAttr048() {
        return this.bdwf.GetValue52();
    }
    public void SetAttr048(double a) {
        this.bdwf.SetValue(a);
    }
    /// <summary>
    /// Cad049 and Cad050, unlike the neighbouring doubles, are exposed as CadDoubleProperty
    /// objects. They have no unwrapped value accessor, and SetAttr049 or SetAttr050 only reassign
    /// the field, storing even null.
    /// </summary>
    public CadDoubleProperty GetAttr049() {
        return this.bdwg;
    }
    public void SetAttr049(CadDoubleProperty a) {
        this.bdwg = a;
    }
    public CadDoubleProperty GetAttr050() {
        return this.bdwh;
    }
    public void SetAttr050(CadDoubleProperty a) {
        this.bdwh = a;
    }
    /// <summary>
    /// Cad069 is a short code handled as an object. Callers get the CadShortEntry itself, and
    /// SetAttr069 stores whatever entry is passed in, including null.
    /// </summary>
    public CadShortEntry GetAttr069() {
        return this.bdwi;
    }
    public void SetAttr069(CadShortEntry a) {
        this.bdwi = a;
    }
    public short GetAttr279() {
        return this.bdwj.GetValue52();
    }
    public void SetAttr279(short a) {
        this.bdwj.SetValue(a);
    }
    public short GetAttr172() {
        return this.bdwk.GetValue52();
    }
    public void SetAttr172(short a) {
        this.bdwk.SetValue(a);
    }
    /// <summary>
    /// The entry for Cad074 is the other one attached through AddEntity, yet unlike Cad073 it has
    /// no raw accessor, only this short value pair.
    /// </summary>
    public short GetAttr074() {
        return this.bdwl.GetValue52();
    }
    public void SetAttr074(short a) {
        this.bdwl.SetValue(a);
    }
    public short GetAttr071() {
        return this.bdwm.GetValue52();
    }
    public void SetAttr071(short a) {
        this.bdwm.SetValue(a);
    }
    public short GetAttr283() {
        return this.bdwn.GetValue52();
    }
    public void SetAttr283(short a) {
        this.bdwn.SetValue(a);
    }
    public double GetAttr047() {
        return this.bdwo.GetValue52();
    }
    public void SetAttr047(double a) {
        this.bdwo.SetValue(a);
    }
    public double GetAttr142() {
        return this.bdwp.GetValue52();
    }
    public void SetAttr142(double a) {
        this.bdwp.SetValue(a);
    }
    public double GetAttr145() {
        return this.bdwq.GetValue52();
    }
    public void SetAttr145(double a) {
        this.bdwq.SetValue(a);
    }
    public string GetAttr340() {
        return this.bdwr.GetValue52();
    }
    public void SetAttr340(string a) {
        this.bdwr.SetValue(a);
    }
    public double GetAttr140() {
        return this.bdws.GetValue52();
    }
    public void SetAttr140(double a) {
        this.bdws.SetValue(a);
    }
    public short GetAttr284() {
        return this.bdwt.GetValue52();
    }
    public void SetAttr284(short a) {
        this.bdwt.SetValue(a);
    }
    public short GetAttr270() {
        return this.bdwu.GetValue52();
    }
    public void SetAttr270(short a) {
        this.bdwu.SetValue(a);
    }
    public short GetAttr288() {
        return this.bdwv.GetValue52();
    }
    public void SetAttr288(short a) {
        this.bdwv.SetValue(a);
    }
    public short GetAttr078() {
        return this.bdww.GetValue52();
    }
    public void SetAttr078(short a) {
        this.bdww.SetValue(a);
    }
    /// <summary>
    /// Cad070's entry is the third one created in the constructor. This getter unwraps it with
    /// GetValue52 like the other short values.
    /// </summary>
    public short GetAttr070() {
        return this.bdwx.GetValue52();
    }
    public void SetAttr070(short a) {
        this.bdwx.SetValue(a);
    }
    /// <summary>
    /// Reads the Cad002 entry, the second one created, as a plain string.
    /// </summary>
    public string GetAttr002() {
        return this.bdwy.GetValue52();
    }
    public void SetAttr002(string a) {
        this.bdwy.SetValue(a);
    }
    /// <summary>
    /// This is the only internal accessor. It returns the Cad073 entry object itself, the same one
    /// passed to AddEntity, while the public GetAttr073 returns just its short value. No member in
    /// this file reassigns the field, so it holds the constructor's entry for the life of the
    /// instance.
    /// </summary>
    internal CadShortEntry GetAttr073Raw() {
        return this.bdwd;
    }
}
