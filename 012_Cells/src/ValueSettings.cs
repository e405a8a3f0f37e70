/// <summary>
/// A check-box value element whose properties live in a FormatFlags2 block (bhwz). Each setter
/// writes one field, then reports the change through bhxb or bhxa with its PropertyId. The check
/// state is kept in the FontName field as one of three pooled strings. SetCheckMode also sends a
/// matching value through Notify before storing the state. ApplyDefaults fills in sizes, a name and
/// a status only when bhww is set.
/// </summary>
internal class ValueSettings : ShapeElement3 {
    internal ValueSettings(CellData a) : base(a) {
        // Installs a FormatFlags2 block so the cast in GetFlags succeeds.
        bhwz = new FormatFlags2();
        GetFlags().bgog = -2147483640;
    }

    private FormatFlags2 GetFlags() => (FormatFlags2)bhwz;

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind7 Kind() => ValueKind7.CheckBox;

    /// <summary>
    /// Does nothing when bhww is null. Otherwise it converts bhww's sizes with UnitConverter3.mtc,
    /// names the shape from bhww, and starts unchecked, using the same string ApplyCheckMode writes
    /// for UnChecked.
    /// </summary>
    internal override void ApplyDefaults() {
        if (bhww != null) {
            bhwy = -2134900410;
            bhwz.bgog = -2147483630;
            bhwz.bgoh = -2147483633;
            bhwz.bgom = UnitConverter3.mtc(bhww.GetWidthPoints());
            bhwz.bgon = UnitConverter3.mtc(bhww.albx());
            GetFlags().VerticalAlign = 6;
            GetFlags().FontName = StringPool.Lookup(-187721598);
            GetFlags().bgos = bhww.BuildShapeName();
            bhwx = StatusCodes.axpg;
        }
    }

    internal override int ComputeFlag(PropertyId a) => FormatFlags2.ToFlagMask(a);

    public string GetLabel() => bhwz.bgos;

    public void SetLabel(string a) {
        bhwz.bgos = a;
        bhxb(PropertyId.Label);
    }

    public Alignment6 GetAlignment() => (Alignment6)bhwz.bgoq;

    public void SetAlignment(Alignment6 a) {
        bhwz.bgoq = (int)a;
        bhxb(PropertyId.Alignment);
    }

    public Alignment3 GetBorderStyle() => (Alignment3)bhwz.bgok;

    public void SetBorderStyle(Alignment3 a) {
        bhwz.bgok = (byte)a;
        bhxb(PropertyId.BorderStyle);
    }

    public byte[] GetData() => bhwz.bgoo;

    public void SetData(byte[] a) {
        bhwz.bgoo = a;
        bhxb(PropertyId.Data);
    }

    public char GetSeparator() => bhwz.bgor;

    public void SetSeparator(char a) {
        bhwz.bgor = a;
        bhxb(PropertyId.Separator);
    }

    /// <summary>
    /// A null FontName reads as UnChecked. The Checked and UnChecked strings map directly, and any
    /// other value, including the one ApplyCheckMode writes for Mixed, is reported as Mixed.
    /// </summary>
    public CheckMode GetCheckMode() {
        if (GetFlags().FontName == null) {
            return CheckMode.UnChecked;
        }
        string a = GetFlags().FontName;
        if (a == StringPool.Lookup(-187720485)) {
            return CheckMode.Checked;
        }
        if (a == StringPool.Lookup(-187721598)) {
            return CheckMode.UnChecked;
        }
        return CheckMode.Mixed;
    }

    /// <summary>
    /// Notify receives a true or false constant for the two definite states and a pooled string
    /// otherwise. ApplyCheckMode alone updates the state without calling Notify.
    /// </summary>
    public void SetCheckMode(CheckMode a) {
        if (a == CheckMode.UnChecked) {
            Notify(LocaleConstants.FalseValue);
        } else if (a == CheckMode.Checked) {
            Notify(LocaleConstants.TrueValue);
        } else {
            Notify(StringPool.Lookup(-187720498));
        }
        ApplyCheckMode(a);
    }

    internal void ApplyCheckMode(CheckMode a) {
        if (a == CheckMode.UnChecked) {
            GetFlags().FontName = StringPool.Lookup(-187721598);
        } else if (a == CheckMode.Checked) {
            GetFlags().FontName = StringPool.Lookup(-187720485);
        } else {
            GetFlags().FontName = StringPool.Lookup(-187711090);
        }
        bhxb(PropertyId.CheckMode);
    }

    /// <summary>
    /// Returns false unless nra(PropertyId.Enabled) holds; otherwise BorderBottom is read as a 0/1
    /// flag.
    /// </summary>
    public bool IsEnabled() {
        if (!nra(PropertyId.Enabled)) {
            return false;
        }
        return GetFlags().BorderBottom == 1;
    }

    /// <summary>
    /// Stores 1 or 0 in BorderBottom and reports through bhxa with the bool, unlike the other
    /// setters, which use bhxb.
    /// </summary>
    public void SetEnabled(bool a) {
        GetFlags().BorderBottom = (byte)(a ? 1 : 0);
        bhxa(PropertyId.Enabled, a);
    }
}
