internal sealed partial class TUi : bUi
{
    /// <summary>
    /// Keeps the text in cps. The n property hands it back, and the O property reads its first
    /// character.
    /// </summary>
    internal TUi(string text)
    {
        cps = text;
    }

    internal override bUi bUiiFL3()
    {
        // The clone is built from the same text through n and then passed to bUiiFsK before it is
        // returned. bUiiFsK is the step shared with aUi's clone.
        bUi clone = new TUi(this.n);
        bUiiFsK(clone);
        return clone;
    }

    internal override int d
    {
        get
        {
            return 9754;
        }
    }

    internal override int m
    {
        get
        {
            return 1;
        }
    }

    internal override string n
    {
        get
        {
            return cps;
        }
    }

    internal override int O
    {
        get
        {
            // cps needs at least one character here, because cps[0] on an empty string throws
            // IndexOutOfRangeException. The cases are the Unicode bidirectional marks and
            // embedding/override controls (U+061C, U+200E, U+200F, U+202A to U+202E). For those
            // the result is 0; any other leading character sends the whole text to cr().Br().K3.
            switch (cps[0])
            {
                case '\u061C':
                case '\u200E':
                case '\u200F':
                case '\u202A':
                case '\u202B':
                case '\u202C':
                case '\u202D':
                case '\u202E':
                    {
                        return 0;
                    }

                default:
                    {
                        return cr().Br().K3(cps);
                    }
            }
        }
    }
}

internal sealed partial class VFI<T0> : KFI
{
    /// <summary>
    /// The value is taken from source only when source is non-null and its Y() is true. The cast to
    /// T0 throws InvalidCastException if source.d holds another type. Otherwise this.v stays
    /// default(T0).
    /// </summary>
    public VFI(IFI source, jFI<T0> definition)
        : base(source, definition)
    {
        if (source != null && source.Y())
        {
            object value = source.d;
            if (value != null)
            {
                this.v = (T0) value;
            }
        }

        this.d = definition;
        // This runs after this.v is filled, so the base object slot gets the boxed final value and
        // not default(T0).
        base.v = (object) this.n();
    }

    /// <summary>
    /// Reaches the definition's g() through t(), which returns the definition stored by the
    /// constructor.
    /// </summary>
    public aFV<T0> c()
    {
        return this.t().g();
    }

    public jFI<T0> t()
    {
        return this.d;
    }

    public T0 n()
    {
        return this.v;
    }
}

internal sealed class VUo : KUo
{
    internal VUo(GUZ node)
        : base(node)
    {
    }

    internal override System.Drawing.SizeF d
    {
        get
        {
            // The cast reads the base kind value, not the SizeF this property returns. Only
            // CheckBox, TextInput and DropDown are sized; any other kind throws
            // InvalidOperationException.
            bUk kind = ((KUo) this).d;
            switch (kind)
            {
                case bUk.CheckBox:
                    {
                        // A check box is square: both sides use the single U3() value.
                        int size = ((bUi) (object) ((oU0) this).a()).cr().U3();
                        return Ru.dK(new System.Drawing.Size(size, size));
                    }

                case bUk.TextInput:
                case bUk.DropDown:
                    {
                        rUq formatting = (rUq) (object) ((oU0) this).a().GUZiFg();
                        IUi line = ((jUi) (object) ((oU0) this).a()).B();
                        // A marked text input takes its height from GUZiFl, while plain text
                        // inputs and drop-downs use GUZiFk. The width is measured from the line's
                        // items by GetInputWidth.
                        int height = this.IsMarkedTextInput() ? formatting.GUZiFl() : formatting.GUZiFk();
                        return Ru.dK(new System.Drawing.Size(GetInputWidth(line, formatting), height));
                    }

                default:
                    {
                        throw new System.InvalidOperationException(YFP.O(-746025063));
                    }
            }
        }
    }

    internal override bUk v
    {
        get
        {
            return this.GetFormField().g();
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool KUoiFv()
    {
        return this.GetFormField().Enabled;
    }

    internal override string c
    {
        get
        {
            return this.GetFormField().Result;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string KUoiFn()
    {
        return string.Empty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int KUoiFO()
    {
        return this.GetFormField().MaxLength;
    }

    internal override int t
    {
        get
        {
            return this.GetFormField().DropDownSelectedIndex;
        }
    }

    /// <summary>
    /// Each entry is copied into a new list, so the caller can change the result without touching
    /// DropDownItems. GetFormField is re-evaluated on every pass of the loop.
    /// </summary>
    internal override System.Collections.Generic.List<string> KUoiFg()
    {
        System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
        for (int i = 0; i < this.GetFormField().DropDownItems.Count; i++)
        {
            items.Add(this.GetFormField().DropDownItems[i]);
        }

        return items;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string KUoiFB()
    {
        return this.GetFormField().Name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string KUoiFb()
    {
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override System.Drawing.RectangleF eUoiFS()
    {
        // Only when the kind's numeric value is 0 is the rectangle rebuilt. It keeps base X, Y and
        // Height but takes its width from the computed size d.
        if ((int) ((KUo) this).d != 0)
        {
            return base.eUoiFS();
        }

        return new System.Drawing.RectangleF(base.eUoiFS().X, base.eUoiFS().Y, this.d.Width, base.eUoiFS().Height);
    }

    internal override float n
    {
        get
        {
            // A marked text input's value is the computed height minus Q().H(). Everything else
            // keeps the base value.
            if (!this.IsMarkedTextInput())
            {
                return base.n;
            }

            return this.d.Height - this.Q().H();
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ZenbeMex.Fields.TextFormFieldType KUoiFY()
    {
        return this.GetFormField().TextInputType;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string KUoiFm()
    {
        return this.GetFormField().TextInputFormat;
    }

    /// <summary>
    /// Walks from the first item of the line along w3() until there is no next item or the next one
    /// is the line's end marker, compared by reference. current is then the last item before the
    /// end. For example, if first.GUZiFH() is 100 and that last item's S() is 340, the width is
    /// 240. The last item must be a GUZ, or the cast throws.
    /// </summary>
    private static int GetInputWidth(IUi line, rUq formatting)
    {
        bUi first = line.i().a3();
        IUi end = line.f();
        bUi current = first;
        while (true)
        {
            bUi next = current.w3();
            if (next == null || (object) next == (object) end)
            {
                break;
            }

            current = next;
        }

        return ((GUZ) current).S() - first.GUZiFH();
    }

    /// <summary>
    /// Every form-field property goes through this, casting a() to jUi and taking its n().
    /// </summary>
    private ZenbeMex.Fields.FormField GetFormField()
    {
        return ((jUi) (object) ((oU0) this).a()).n();
    }

    private bool IsMarkedTextInput()
    {
        // Requires both a kind value of 0 and a base v containing the string from YFP.O. This one
        // test drives both the height choice and the n property.
        return (int) ((KUo) this).d == 0 && ((KUo) this).v.Contains(YFP.O(-745841677));
    }
}

internal sealed class aUi : QUi
{
    internal aUi()
        : base(9245)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int bUiiFvK()
    {
        // A missing GUZiFg() yields 0 instead of a null dereference. Otherwise its GUZiFz() is
        // returned, which calls GUZiFg() a second time.
        if (GUZiFg() == null)
        {
            return 0;
        }

        return GUZiFg().GUZiFz();
    }

    internal override bUi bUiiFL3()
    {
        // The clone starts from a fresh aUi, and any state is carried over only by bUiiFsK.
        bUi clone = new aUi();
        bUiiFsK(clone);
        return clone;
    }
}

internal sealed partial class gUq : uUq
{
    internal gUq(ZenbeMex.Drawing.ShapeBase shape)
    {
        dlt = shape;
        // The shape's width and height are cached as floats when the object is built, so later
        // changes to the shape are not seen through ekh.
        ekh = new System.Drawing.SizeF((float) shape.Width, (float) shape.Height);
    }

    internal override void uUqiFn(kUi value)
    {
        ekg = value;
    }

    internal override double d
    {
        get
        {
            // c() is called before the cached size is read. The float width is widened back to
            // double on return.
            this.c();
            return ekh.Width;
        }
    }

    internal override double v
    {
        get
        {
            this.c();
            return ekh.Height;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ZenbeMex.Node uUqiFm()
    {
        return dlt;
    }

    internal override bool c
    {
        get
        {
            // True only for the Inline wrap type as reported through Om().B(). uUqiFi instead
            // returns the shape's own WrapType property.
            return dlt.Om().B() == ZenbeMex.Drawing.WrapType.Inline;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool uUqiFu()
    {
        return dlt.IsImage;
    }

    internal override bool t
    {
        get
        {
            return uUq.s(dlt);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool uUqiFV()
    {
        WU4 effect = dlt.sm();
        // A shape with no effect object counts as false instead of failing.
        return effect != null && effect.c();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool uUqiFN()
    {
        return dlt.Hidden;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string uUqiFA()
    {
        return dlt.HRef;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string uUqiFr()
    {
        return dlt.Target;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string uUqiFL()
    {
        return dlt.ScreenTip;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool uUqiFY()
    {
        return dlt.t();
    }

    /// <summary>
    /// These three answers are fixed for every shape wrapped here, whatever its content.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool uUqiFM()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool uUqiFT()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool uUqiFK()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool uUqiFU()
    {
        // Only the concrete Shape type can report a chart. Any other ShapeBase, such as a group,
        // gives false, and uUqiFX handles SmartArt the same way.
        ZenbeMex.Drawing.Shape shape = dlt as ZenbeMex.Drawing.Shape;
        if (shape == null)
        {
            return false;
        }

        return shape.HasChart;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool uUqiFX()
    {
        ZenbeMex.Drawing.Shape shape = dlt as ZenbeMex.Drawing.Shape;
        if (shape == null)
        {
            return false;
        }

        return shape.HasSmartArt;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ZenbeMex.Drawing.WrapType uUqiFi()
    {
        return dlt.WrapType;
    }
}
