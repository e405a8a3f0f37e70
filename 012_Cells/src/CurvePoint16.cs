/*
 * Performs arithmetic on points held as FieldElement2 coordinates: a first coordinate from brqz, a
 * second from brra and a scaling factor from brrb()[0], all inside the FieldContext returned by
 * brqt. Add, Double and AddMixed cross-scale the operands by each other's factors, skipping those
 * multiplications when a factor passes llg(). Each result is a new CurvePoint16 that carries the
 * same brrf() value. Several paths end early: brre() on an operand, or llf() on a first coordinate
 * or on an intermediate value, selects the other operand, ltx() from the context, Double(), or a
 * point whose second coordinate is bhig().llq() and which has no factor array.
 */
using System;

sealed partial class CurvePoint16 : NumericBase
{
    protected override IPoint Copy()
    {
        // Only null, brqv() and brqw() are passed, so the copy is built without the factor array
        // that Add, Double and Subtract supply.
        return new CurvePoint16(
            null,
            brqv(),
            brqw());
    }

    public override FieldElement2 Negate()
    {
        // extract data.
        FieldElement2 _a = brqz();
        FieldElement2 _b = brra();

        // The second coordinate comes back unchanged here; otherwise it is combined with _a
        // through lli and then llk, and through llm with the factor unless that factor passes
        // llg().
        if (this.brre() || _a.llf())
        {
            return _b;
        }
        else
        {
            FieldElement2 _resultB = _b.lli(_a).llk(_a);
            FieldElement2 _k = this.brrb()[0];
            if (!_k.llg())
            {
                _resultB = _resultB.llm(_k);
            }
            return _resultB;
        }
    }

    protected internal override bool IsDistinctX()
    {
        // extract data.
        FieldElement2 _a = this.brqz();
        // When the first coordinate passes llf() the result is false and the second coordinate is
        // never read; otherwise the llh() values of the two coordinates are compared.
        if (_a.llf())
        {
            return false;
        }
        return this.brra().llh() != _a.llh();
    }

    public override IPoint Add(IPoint a)
    {
        // Because brre() on either operand returns the other one, every later step can read
        // coordinates from both points.
        if (this.brre())
            return a;
        if (a.brre())
            return this;
        FieldContext _factory = this.brqt();
        FieldElement2 _a = this.brqz();
        FieldElement2 _b;

        FieldElement2 _aa;
        FieldElement2 _g;
        FieldElement2 _h;
        FieldElement2 _ee;
        FieldElement2 _qq;
        FieldElement2 _pp;

        FieldElement2 _dd;
        FieldElement2 _da;
        FieldElement2 _charc2;
        FieldElement2 _a2 = a.brqz();
        // If only this point's first coordinate passes llf(), the operands are swapped so the call
        // is handled by the other branch. If both pass, the result is ltx().
        if (_a.llf())
        {
            if (_a2.llf())
                return _factory.ltx();
            else return a.Add(this);
        }
        FieldElement2 _coefficient = this.brra();

        _g = this.brrb()[0];
        FieldElement2 _coefficient2 = a.brra();

        _h = a.brrb()[0];

        bool _isOne = _g.llg();

        _qq = _a2;

        _ee = _coefficient2;

        // Each point's coordinates are scaled by the other point's factor, which puts _dd and _da
        // on a common scale for the comparisons below.
        if (!_isOne)
        {
            _qq = _qq.llk(_g);
            _ee = _ee.llk(_g);
        }

        bool _isOne2 = _h.llg();

        _pp = _a;

        _aa = _coefficient;

        if (!_isOne2)
        {
            _pp = _pp.llk(_h);
            _aa = _aa.llk(_h);
        }

        _dd = _aa.lli(_ee);
        _da = _pp.lli(_qq);
        // _da passing llf() means the scaled first coordinates match; _dd then chooses between
        // Double() and ltx().
        if (_da.llf())
        {
            if (_dd.llf())
                return Double();
            else
                return _factory.ltx();
        }
        FieldElement2 _constantItem;

        // On this path this point is first normalized through brrd() and its coordinates are
        // reread, and the new factor is ltw(BigNumber2.anva).
        if (_a2.llf())
        {
            IPoint _normalized = this.brrd();
            _a = _normalized.brqx();
            FieldElement2 _y = _normalized.Negate();
            FieldElement2 _ll = _y.lli(_coefficient2).llm(_a);

            _b = _ll.llo().lli(_ll).lli(_a).lli(_factory.bhif());

            // A new first coordinate that passes llf() gives a point with second coordinate
            // bhig().llq() and no factor array; the same rule applies in Double and AddMixed.
            if (_b.llf())
            {
                return new CurvePoint16(
                    _factory,
                    _b,
                    _factory.bhig().llq(),
                    brrf());
            }

            _charc2 = _ll.llk(_a.lli(_b)).lli(_b).lli(_y).llm(_b).lli(_b);
            _constantItem = _factory.ltw(BigNumber2.anva);
        }
        else
        {
            // _da is overwritten with its own llo() before _aa is computed from it.
            _da = _da.llo();
            FieldElement2 _ll = _dd.llk(_pp);
            FieldElement2 _lr = _dd.llk(_qq);

            _b = _ll.llk(_lr);

            if (_b.llf())
            {
                return new CurvePoint16(
                    _factory,
                    _b,
                    _factory.bhig().llq(),
                    brrf());
            }

            _aa = _dd.llk(_da);
            // The new factor takes in _h and, below, _g, but only where those factors fail llg().
            if (!_isOne2)
            {
                _aa = _aa.llk(_h);
            }
            _charc2 = _lr.lli(_da).llj(_aa, _coefficient.lli(_g));

            _constantItem = _aa;
            if (!_isOne)
            {
                _constantItem = _constantItem.llk(_g);
            }
        }

        return new CurvePoint16(
            _factory,
            _b,
            _charc2,
            new FieldElement2[] { _constantItem },
            brrf());
    }

    public override IPoint Double()
    {
        if (this.brre())
            return this;
        FieldContext _factory = this.brqt();
        FieldElement2 _a = this.brqz();
        if (_a.llf())
        {
            return _factory.ltx();
        }

        FieldElement2 _f = this.brra();
        FieldElement2 _g;

        _g = this.brrb()[0];

        bool _isOne = _g.llg();

        FieldElement2 _fg = (_isOne) ?
            _f : _f.llk(_g);

        // When the factor passes llg(), _g itself stands in for its llo() value, so both _fg and
        // _constantItem skip their llk.
        FieldElement2 _number = ((_isOne) ? _g : _g.llo());

        FieldElement2 _charc2 = _factory.bhif();

        FieldElement2 _constantItem = (_isOne) ?
            _charc2 : _charc2.llk(_number);

        FieldElement2 _charc3;

        // _charc2 first held bhif() only so that _constantItem could be derived from it; here it
        // is overwritten with the new first coordinate.
        _charc2 = _f.llo().lli(_fg).lli(_constantItem);

        if (_charc2.llf())
        {
            return new CurvePoint16(
                _factory,
                _charc2,
                _factory.bhig().llq(),
                brrf());
        }

        _charc3 = _charc2.llo();

        _constantItem = (_isOne) ?
            _charc2 : _charc2.llk(_number);

        FieldElement2 _charc4 = ((_isOne) ? _a : _a.llk(_g)).llj(_charc2, _fg).lli(_charc3).lli(_constantItem);

        return new CurvePoint16(
            _factory,
            _charc3,
            _charc4,
            new FieldElement2[] { _constantItem },
            brrf());
    }

    public override IPoint AddMixed(IPoint a)
    {
        if (this.brre())
            return a;
        if (a.brre())
            return this.Double();
        FieldContext _factory = this.brqt();
        FieldElement2 _b;
        FieldElement2 _d;
        FieldElement2 _e;
        FieldElement2 _f;
        FieldElement2 _g;
        FieldElement2 _h;
        // extract data.
        FieldElement2 _a = this.brqz();
        if (_a.llf())
        {
            return a;
        }
        // extract data.
        FieldElement2 _c = a.brqz();
        FieldElement2 _c2;
        FieldElement2 _pp;
        FieldElement2 _qq;
        FieldElement2 _dd;

        FieldElement2 _constantItem;
        FieldElement2 _constantItem2;

        FieldElement2 _aa = a.brrb()[0];
        // The short path that follows requires the other point's factor to pass llg() and its
        // first coordinate not to pass llf(); any other case falls back to Double().Add(a).
        if (_c.llf() || !_aa.llg())
        {
            return this.Double().Add(a);
        }

        FieldElement2 _a3 = this.brra();

        _g = this.brrb()[0];

        _h = a.brra();

        _b = _a.llo();
        _d = _a3.llo();

        _e = _g.llo();

        FieldElement2 _xx = _a3.llk(_g);
        _f = _factory.bhif().llk(_e).lli(_d).lli(_xx);

        _aa = _h.lll();
        _qq = _factory.bhif().lli(_aa).llk(_e).lli(_d).llj(_f, _b, _e);
        _constantItem = _c.llk(_e);
        _constantItem2 = _constantItem.lli(_f).llo();

        // _constantItem2 passing llf() means the combined first coordinates match, so _qq selects
        // either a.Double() or ltx().
        if (_constantItem2.llf())
        {
            if (_qq.llf())
            {
                return a.Double();
            }
            return _factory.ltx();
        }
        if (_qq.llf())
        {
            return new CurvePoint16(
                _factory,
                _qq,
                _factory.bhig().llq(),
                brrf());
        }
        _c2 = _qq.llo().llk(_constantItem);
        _dd = _qq.llk(_constantItem2).llk(_e);
        _pp = _qq.lli(_constantItem2).llo().llj(_f, _aa, _dd);
        return new CurvePoint16(
            _factory,
            _c2,
            _pp,
            new FieldElement2[] { _dd },
            brrf());
    }

    public override IPoint Subtract()
    {
        if (this.brre())
            return this;
        FieldElement2 _a = this.brqz();
        // A point for which brre() holds, or whose first coordinate passes llf(), is returned as
        // is; otherwise the first coordinate and factor are kept and only the second coordinate is
        // combined with the factor.
        if (_a.llf())
        {
            return this;
        }
        return new CurvePoint16(
            this.brqt(),
            _a,
            this.brra().lli(this.brrb()[0]),
            new FieldElement2[] { this.brrb()[0] },
            brrf());
    }
}
