/*
 * Wraps a parsed Vpb record and exposes its fields through accessors, decoding extension values
 * looked up by Ilb identifier. Two extensions are parsed once in the constructor and cached; the
 * rest are parsed on each call. It checks a date against the start and end dates held in the
 * record. It also verifies the EDb1RIt bytes against the EDb1RIs bytes through an owb verifier,
 * once the record's two algorithm descriptions are shown to agree.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class EDb : hAb
{
    private readonly Vpb a;

    /// <summary>
    /// Parsed from one extension in the constructor, or null when that extension is absent; EDb1RIm
    /// reads it.
    /// </summary>
    private readonly Mob b;

    /// <summary>
    /// Flags decoded from a bit-string extension, or null when absent; when present it holds at
    /// least 9 entries.
    /// </summary>
    private readonly bool[] d;

    /// <summary>
    /// e marks that f already holds the computed hash code.
    /// </summary>
    private bool e;

    private int f;

    protected EDb()
    {
    }

    public EDb(Vpb a)
    {
        this.a = a;
        try
        {
            uib extensionValue = gAb1RId(new Ilb(iEb.i(-612712725)));
            if (extensionValue != null)
            {
                b = Mob.d(mDb.a(extensionValue));
            }
        }
        catch (Exception ex)
        {
            // A parse failure becomes xBb with the inner exception's text appended to the message
            // rather than chained.
            throw new xBb(iEb.i(-612644232) + ex);
        }

        try
        {
            uib bitsValue = gAb1RId(new Ilb(iEb.i(-612712789)));
            if (bitsValue == null)
            {
                d = null;
                return;
            }

            Cjb bitString = Cjb.f(mDb.a(bitsValue));
            byte[] array = bitString.h();
            // Bit count is the byte count times 8 minus the unused trailing bits from i(); one
            // byte 0xA0 with 5 unused bits gives 3 bits.
            int num = array.Length * 8 - bitString.i();
            // Padded to at least 9 entries so positions up to 8 can always be read: with 3 bits,
            // 0xA0 gives true, false, true and then six false.
            d = new bool[(num >= 9) ? num : 9];
            for (int i = 0; i != num; i++)
            {
                // Bits are read most significant first within each byte.
                d[i] = (array[i / 8] & (128 >> i % 8)) != 0;
            }
        }
        catch (Exception ex)
        {
            throw new xBb(iEb.i(-612644270) + ex);
        }
    }

    public Vpb EDb1RIh()
    {
        return a;
    }

    public bool EDb1RIi()
    {
        return EDb1RIj(DateTime.UtcNow);
    }

    public bool EDb1RIj(DateTime a)
    {
        // Both ends of the window are inclusive.
        return a.CompareTo(EDb1RIq()) >= 0 && a.CompareTo(EDb1RIr()) <= 0;
    }

    public void EDb1RIg()
    {
        EDb1RIk(DateTime.UtcNow);
    }

    /// <summary>
    /// Throws vBb if the date is after the end date, which is checked first, and wBb if it is
    /// before the start date; returns normally inside the window.
    /// </summary>
    public void EDb1RIk(DateTime a)
    {
        if (a.CompareTo(EDb1RIr()) > 0)
        {
            throw new vBb(iEb.i(-612644428) + this.a.l().d());
        }

        if (a.CompareTo(EDb1RIq()) < 0)
        {
            throw new wBb(iEb.i(-612644462) + this.a.k().d());
        }
    }

    public int EDb1RIl()
    {
        return this.a.g();
    }

    public Hzb EDb1RIn()
    {
        return this.a.h().d();
    }

    public bqb EDb1RIo()
    {
        return this.a.i();
    }

    public bqb EDb1RIp()
    {
        return this.a.j();
    }

    public DateTime EDb1RIq()
    {
        return this.a.k().e();
    }

    public DateTime EDb1RIr()
    {
        return this.a.l().e();
    }

    public byte[] EDb1RIs()
    {
        return this.a.f().b();
    }

    public byte[] EDb1RIt()
    {
        return this.a.o().h();
    }

    public string EDb1RIw()
    {
        return RBb.j(this.a.n().Qnb1RIf());
    }

    public string EDb1RIx()
    {
        return this.a.n().Qnb1RIf().e();
    }

    public byte[] EDb1RIu()
    {
        if (this.a.n().g() != null)
        {
            return this.a.n().g().b();
        }

        return null;
    }

    public Cjb EDb1RIy()
    {
        return this.a.f().x();
    }

    public Cjb EDb1RIz()
    {
        return this.a.f().y();
    }

    public bool[] EDb1RIA()
    {
        if (d != null)
        {
            // Returns a copy, so callers cannot change the cached flags.
            return (bool[])d.Clone();
        }

        return null;
    }

    /// <summary>
    /// Returns the string form of each identifier listed in the extension, or null when it is
    /// absent; parse failures become xBb with the cause chained.
    /// </summary>
    public IList EDb1RIB()
    {
        uib extensionValue = gAb1RId(new Ilb(iEb.i(-612713077)));
        if (extensionValue == null)
        {
            return null;
        }

        try
        {
            IList list = TCb.f();
            foreach (Ilb item in yib.b(mDb.a(extensionValue)))
            {
                list.Add(item.e());
            }

            return list;
        }
        catch (Exception ex)
        {
            throw new xBb(iEb.i(-612644361), ex);
        }
    }

    /// <summary>
    /// Returns -1 when b is absent or its e() is false, int.MaxValue when e() holds but f() is
    /// null, and otherwise f().da().
    /// </summary>
    public int EDb1RIm()
    {
        if (b != null && b.e())
        {
            if (b.f() == null)
            {
                return int.MaxValue;
            }

            return b.f().da();
        }

        return -1;
    }

    public ICollection EDb1RIC()
    {
        return EDb1RIE(iEb.i(-612712821));
    }

    public ICollection EDb1RID()
    {
        return EDb1RIE(iEb.i(-612712709));
    }

    /// <summary>
    /// Returns a two-item list for each entry, holding item.e() and the text of item.f(), or null
    /// when the extension is absent; parse errors here are not wrapped.
    /// </summary>
    protected ICollection EDb1RIE(string a)
    {
        uib extensionValue = gAb1RId(new Ilb(a));
        if (extensionValue == null)
        {
            return null;
        }

        rib stream = mDb.a(extensionValue);
        bpb sequence = bpb.b(stream);
        IList list = TCb.f();
        foreach (apb item in sequence.d())
        {
            IList list2 = TCb.f();
            list2.Add(item.e());
            list2.Add(item.f().ToString());
            list.Add(list2);
        }

        return list;
    }

    /// <summary>
    /// Extensions are exposed only when a.g() is 3; otherwise null.
    /// </summary>
    protected override Zpb hAb1RIa()
    {
        if (a.g() != 3)
        {
            return null;
        }

        return a.f().z();
    }

    public bub EDb1RIF()
    {
        return NBb.c(a.m());
    }

    public byte[] EDb1RIv()
    {
        return a.b();
    }

    public override bool Equals(object a)
    {
        if (a == this)
        {
            return true;
        }

        if (!(a is EDb other))
        {
            return false;
        }

        // Equality, like the cached hash, depends only on the wrapped a.
        return this.a.Equals(other.a);
    }

    public override int GetHashCode()
    {
        // Computed once under a lock on this instance and reused after that; a is readonly, so the
        // cached value stays correct.
        lock (this)
        {
            if (!e)
            {
                f = a.GetHashCode();
                e = true;
            }
        }

        return f;
    }

    public override string ToString()
    {
		StringBuilder sb = new StringBuilder();
        string newLine = TCb.a;
        sb.Append(iEb.i(-612644549)).Append(EDb1RIl()).Append(newLine);
        sb.Append(iEb.i(-612644583)).Append(EDb1RIn()).Append(newLine);
        sb.Append(iEb.i(-612644601)).Append(EDb1RIo()).Append(newLine);
        sb.Append(iEb.i(-612644507)).Append(EDb1RIq()).Append(newLine);
        sb.Append(iEb.i(-612644541)).Append(EDb1RIr()).Append(newLine);
        sb.Append(iEb.i(-612644703)).Append(EDb1RIp()).Append(newLine);
        sb.Append(iEb.i(-612644721)).Append(EDb1RIF()).Append(newLine);
        sb.Append(iEb.i(-612644627)).Append(EDb1RIw()).Append(newLine);
        byte[] array = EDb1RIt();
        // Bytes are shown in rows of 20; 45 bytes give rows at offsets 0, 20 and 40, the last with
        // 5 bytes.
        sb.Append(iEb.i(-612644661)).Append(CCb.c(array, 0, 20)).Append(newLine);
        for (int i = 20; i < array.Length; i += 20)
        {
            int len = Math.Min(20, array.Length - i);
            sb.Append(iEb.i(-612644823)).Append(CCb.c(array, i, len)).Append(newLine);
        }

        Zpb extensions = a.f().z();
        if (extensions != null)
        {
            // The header is appended only when at least one extension exists.
            IEnumerator enumerator = extensions.K().GetEnumerator();
            if (enumerator.MoveNext())
            {
                sb.Append(iEb.i(-612644841));

			    Ilb oid;
			    Ypb extension;
                do
                {
                    oid = (Ilb)enumerator.Current;
                    extension = extensions.L(oid);
                    // An extension without a value prints nothing but still ends with a newline.
                    if (extension.d() != null)
                    {
                        byte[] buffer = extension.d().uib1RIe();
                        rib stream = rib.a(buffer);
                        sb.Append(iEb.i(-612644752)).Append(extension.c()).Append(iEb.i(-612708820));
                        try
                        {
                            // Known identifiers are decoded into their own types; any other is
                            // printed as its identifier followed by a Bob.e dump.
                            if (oid.Equals(Zpb.g))
                            {
                                sb.Append((object)Mob.d(stream));
                            }
                            else if (oid.Equals(Zpb.c))
                            {
                                sb.Append((object)ipb.a(stream));
                            }
                            else if (oid.Equals(fnb.b))
                            {
                                sb.Append((object)new gnb((Cjb)(object)stream));
                            }
                            else if (oid.Equals(fnb.d))
                            {
                                sb.Append((object)new hnb((Glb)(object)stream));
                            }
                            else if (oid.Equals(fnb.j))
                            {
                                sb.Append((object)new inb((Glb)(object)stream));
                            }
                            else
                            {
                                sb.Append(oid.e());
                                sb.Append(iEb.i(-612644791)).Append(Bob.e(stream));
                            }
                        }
                        catch (Exception)
                        {
                            // A decoding failure prints the identifier and a fixed message, and
                            // the listing goes on.
                            sb.Append(oid.e());
                            sb.Append(iEb.i(-612644791)).Append(iEb.i(-612649031));
                        }
                    }

                    sb.Append(newLine);
                }
                while (enumerator.MoveNext());
            }
        }

		return sb.ToString();
    }

    /// <summary>
    /// Builds an owb from the name LDb.c derives from a.n(), then verifies with key a.
    /// </summary>
    public void EDb1RIG(bub a)
    {
        string password = LDb.c(this.a.n());
        owb a2 = RBb.i(password);
        EDb1RIH(a, a2);
    }

    /// <summary>
    /// Steps run in order: the algorithm check, then parameters from a.n().g() applied through
    /// LDb.b, then the verifier initialised with false and key a and fed the EDb1RIs bytes, and
    /// last the check against EDb1RIt. A mismatch throws FBb.
    /// </summary>
    protected void EDb1RIH(bub a, owb b)
    {
        if (!I(this.a.n(), this.a.f().r()))
        {
            throw new tBb(iEb.i(-612649035));
        }

        lib g = this.a.n().g();
        LDb.b(b, g);
        b.owb1RIb(false, a);
        byte[] bytes = EDb1RIs();
        b.owb1RId(bytes, 0, bytes.Length);
        byte[] a2 = EDb1RIt();
        if (!b.owb1RIf(a2))
        {
            throw new FBb(iEb.i(-612648976));
        }
    }

    /// <summary>
    /// Two algorithm descriptions match when their identifiers are equal and either both parameter
    /// values are null or equal, or exactly one is present and its kib1RIa() result is a sib.
    /// </summary>
    private static bool I(Qnb a, Qnb b)
    {
        if (!a.Qnb1RIf().Equals(b.Qnb1RIf()))
        {
            return false;
        }

        lib g = a.g();
        lib g2 = b.g();
        if (g == null == (g2 == null))
        {
            return object.Equals(g, g2);
        }

        if (g != null)
        {
            return g.kib1RIa() is sib;
        }

        return g2.kib1RIa() is sib;
    }
}
