/// <summary>Applies Office Math property values to the math objects being read.</summary>
internal sealed class MathPropertyWriter : FieldHandlerBase2, IListFormatHost
{
    /// <summary>
    /// Number-format handler that receives this writer as its IListFormatHost; BaseJc attributes
    /// and separator values are offered to its efmy method.
    /// </summary>
    private readonly NumberFormatHandler formatHandler;
    /// <summary>
    /// Set to 1 whenever BeginList sees an EqArrayPr and overwritten by a SupSubAlign value;
    /// ApplyRunStyles passes it to the matrix together with alignment.
    /// </summary>
    private int alignmentIndex;
    /// <summary>
    /// Null until BeginList meets an EqArrayPr, so a SubSupAlign value arriving before that fails
    /// with NullReferenceException in ApplyAlignment.
    /// </summary>
    private AlignmentState alignment;

    internal MathPropertyWriter(ParserContext ctx)
    : base(ctx)
    {
        this.formatHandler = new NumberFormatHandler(ctx, (IListFormatHost)this);
    }

    /// <inheritdoc />
    
    internal override void BeginList(ByteBuffer3 tok)
    {
        // An EqArrayPr list starts fresh alignment state instead of using the base list handling;
        // any other kind goes to the base.
        if (this.GetCurrentKind() == NodeKind4.EqArrayPr)
        {
            this.alignmentIndex = 1;
            this.alignment = new AlignmentState();
        }
        else
        {
            base.BeginList(tok);
        }
    }

    /// <inheritdoc />
    
    internal override void ApplyRunStyles()
    {
        switch (this.GetCurrentKind())
        {
        // Hands the collected alignment and index to the matrix through cgsd().ckwd, closing what
        // BeginList opened.
        case NodeKind4.EqArrayPr:
            ((MathMatrixNode)this.GetMathNode()).cgsd().ckwd(this.alignment, this.alignmentIndex);
            break;
        case NodeKind4.RPr:
            // Each Run among the child nodes of zzx() gets the value from cbxl(), which is read
            // again on every iteration; children that are not Runs are skipped.
            foreach (var node in cbxm().zzx().GetChildNodes(ZenbeMex.NodeType.Any, false))
            {
                var run = node as ZenbeMex.Run;
                if (run != null)
                {
                    run.ffyk().afgs(cbxl().fcyf().bydt.ecak());
                }
            }
            break;
        default:
            base.ApplyRunStyles();
            break;
        }
    }

    /// <inheritdoc />
    
    internal override void ApplyMathAttribute(ByteBuffer3 tok)
    {
        var name = tok.dzop();
        // The attribute name is compared with two strings from StringTable2. A match sets
        // justification or calls cywk(true) only when the current math node has the matching type,
        // and does nothing otherwise.
        if (name == StringTable2.Lookup(-2076632433))
        {
            var mathBase = this.GetMathNode() as DefaultSchema;
            if (mathBase != null)
            {
                mathBase.fbls((ZenbeMex.Math.OfficeMathJustification)tok.dzoz());
            }
        }
        else if (name == StringTable2.Lookup(-2076632444))
        {
            var foo = this.GetMathNode() as MathBoxNode;
            if (foo != null)
            {
                foo.cywk(true);
            }
        }
        else if (this.GetCurrentKind() == NodeKind4.BaseJc)
        {
            // Under BaseJc the number-format handler gets the first try, and agac handles the
            // value only when efmy returns false.
            if (!this.formatHandler.efmy(tok))
            {
                this.agac(tok);
            }
        }
        else
        {
            base.ApplyMathAttribute(tok);
        }
    }

    /// <inheritdoc />
    
    internal override ControlWordHandler TryGetHandler(ControlWord ns)
    {
        // Claims every control word whose kind falls between AccPr and DelimiterPr in NodeKind4
        // order, so reordering that enum changes which words this writer handles.
        return ns.coze() >= NodeKind4.AccPr && ns.coze() <= NodeKind4.DelimiterPr ? this : base.TryGetHandler(ns);
    }

    /// <inheritdoc />
    internal override void ApplyValue(ByteBuffer3 tok)
    {
        // The switch reads the kind from cbxk(), while the typed ApplyProperty overloads read
        // GetCurrentKind() again and ignore kinds they do not list. Kinds that are valid for more
        // than one math object type go to a helper that checks the node's type first.
        switch (this.cbxk().coze())
        {
        case NodeKind4.LimLoc:
            this.ApplyProperty((FractionMatcher)this.GetMathNode(), tok);
            break;
        case NodeKind4.SobHide:
        case NodeKind4.SobShow:
        case NodeKind4.StrikeBLTR:
        case NodeKind4.StrikeH:
        case NodeKind4.StrikeTLBR:
            // Casting through object lets the node be cast to an otherwise unrelated type; a node
            // of another type fails at run time with InvalidCastException.
            this.ApplyProperty((MathGroupProps)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.BegChr:
        case NodeKind4.EndChr:
        case NodeKind4.GrowDelimiter:
        case NodeKind4.BegGroupDelimiterChar:
        case NodeKind4.EndGroupDelimiterChar:
        case NodeKind4.CloseDelimiters:
        case NodeKind4.OpenDelimiters:
        case NodeKind4.SeparatorDelimiterChar:
            this.ApplyProperty((BorderBoxFlags)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.CtrlPos:
        case NodeKind4.Operator:
        case NodeKind4.OpPos:
            this.ApplyProperty((MathBoxNode)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.GrowAccent:
        case NodeKind4.StretchAccent:
        case NodeKind4.Transparent:
            this.ApplyProperty((MathScriptNode)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.AccentChar:
            this.ApplyAccentChar(tok);
            break;
        case NodeKind4.ChrNaryDoubleStruck:
            this.ApplyDelimiterOrNAry(tok);
            break;
        case NodeKind4.ColumnGap:
        case NodeKind4.RowGap:
            this.ApplyProperty((MathArray)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.ColumnDistribution:
        case NodeKind4.RowDistribution:
            this.ApplyDistribution(tok);
            break;
        case NodeKind4.JustificationType:
            this.ApplyJustification(tok);
            break;
        case NodeKind4.BarPos:
        case NodeKind4.BarTop:
        case NodeKind4.HideBrack:
        case NodeKind4.OverBarTop:
            this.ApplyProperty((DelimiterInfo)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.PlcHide:
        case NodeKind4.RowSpacing:
        case NodeKind4.RowSpacingRule:
        case NodeKind4.ColumnSpacing:
            this.ApplyProperty((MathMatrixNode)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.OpEmu:
            this.ApplyProperty((GroupCharacterMath)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.Emph:
            this.ApplyEmphasis(tok);
            break;
        case NodeKind4.Inc:
            this.ApplyProperty((MathRadicalNode)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.AmpersCharacterReference:
            this.ApplyProperty((SubSuperscriptMatcher)(object)this.GetMathNode(), tok);
            break;
        case NodeKind4.SubSupAlign:
        case NodeKind4.SupSubAlign:
            this.ApplyAlignment(tok);
            break;
        case NodeKind4.MathFont:
            this.ApplyMathFont(tok);
            break;
        case NodeKind4.Seps:
            this.ApplySeparators(tok);
            break;
        case NodeKind4.ArgSize:
            ApplyProperty((MathObjectAdapter)(object)this.GetMathNode(), tok);
            break;
        default:
            base.ApplyValue(tok);
            break;
        }
    }

    /// <summary>
    /// Gets the Boolean property value.
    /// </summary>
    private static bool GetBoolValue(ByteBuffer3 tok)
    {
        // True only when the value string equals that looked-up string exactly; any other value,
        // including an empty one, yields false.
        return (tok.dzoy() == StringTable2.Lookup(-2077014266));
    }

    /// <summary>
    /// Gets the first character of the property value, or <c>default(char)</c> when the value is empty.
    /// </summary>
    private static char GetCharValue(ByteBuffer3 tok)
    {
        var str = tok.dzoy();
        return str.Length > 0 ? str[0] : default(char);
    }

    /// <summary>
    /// Gets the integer property value.
    /// </summary>
    private static int GetIntValue(ByteBuffer3 tok)
    {
        return NumberFormatter3.dxhc(tok.dzoy());
    }

    private void ApplyProperty(MathGroupProps mathBase, ByteBuffer3 prop)
    {
        // The Boolean is read once before the switch and goes to the single setter that matches
        // the kind.
        var value = GetBoolValue(prop);

        switch (this.GetCurrentKind())
        {
        case NodeKind4.SobHide:
            mathBase.agdx(value);
            break;
        case NodeKind4.SobShow:
            mathBase.agdy(value);
            break;
        case NodeKind4.StrikeBLTR:
            mathBase.agdz(value);
            break;
        case NodeKind4.StrikeH:
            mathBase.agea(value);
            break;
        case NodeKind4.StrikeTLBR:
            mathBase.ageb(value);
            break;
        }
    }

    private void ApplyProperty(FractionMatcher upperLimit, ByteBuffer3 prop)
    {
        if (this.GetCurrentKind() == NodeKind4.LimLoc)
        {
            upperLimit.SetFraction(EnumStringConverter.ParseTextDirection(prop.dzoy()));
        }
    }

    private void ApplyMathFont(ByteBuffer3 prop)
    {
        // A Box node takes the math font as a MathCharacterSpec. Otherwise the value is accepted
        // only when the kind found through bhnw() is RPr, and any other case throws
        // InvalidOperationException.
        if (this.GetMathNode().agdw() == ZenbeMex.Math.MathObjectType.Box)
        {
            this.ApplyProperty((MathBoxNode)(object)this.GetMathNode(), prop);
        }
        else if (cbxi.cysq().bhnw().cxec().coze() == NodeKind4.RPr)
        {
            this.ApplySeparators(prop);
        }
        else
        {
            throw new System.InvalidOperationException(
                StringTable2.Lookup(-2076632400));
        }
    }

    private void ApplySeparators(ByteBuffer3 prop)
    {
        // Throws unless the kind reached through bhnw() is RPr; the result of efmy is not used
        // here.
        if (cbxi.cysq().bhnw().cxec().coze() != NodeKind4.RPr)
        {
            throw new System.InvalidOperationException(
                StringTable2.Lookup(-2076632380));
        }

        this.formatHandler.efmy(prop);
    }

    private void ApplyProperty(MathBoxNode opEmu, ByteBuffer3 prop)
    {
        switch (this.GetCurrentKind())
        {
        case NodeKind4.CtrlPos:
            opEmu.cywm(GetBoolValue(prop));
            break;
        case NodeKind4.Operator:
            opEmu.cywn(GetBoolValue(prop));
            break;
        case NodeKind4.OpPos:
            opEmu.cywo(GetBoolValue(prop));
            break;
        case NodeKind4.MathFont:
            // MathFont arrives from ApplyMathFont for Box nodes and builds a fresh
            // MathCharacterSpec holding the integer value each time.
            var opEmu1 = new MathCharacterSpec();
            opEmu1.dbyn(GetIntValue(prop));
            opEmu.cywk(opEmu1);
            break;
        }
    }

    private void ApplyProperty(MathRadicalNode mathBase, ByteBuffer3 prop)
    {
        if (this.GetCurrentKind() == NodeKind4.Inc)
        {
            mathBase.bvsr(GetBoolValue(prop));
        }
    }

    private void ApplyProperty(BorderBoxFlags pr, ByteBuffer3 prop)
    {
        // Each of the eight delimiter kinds sets exactly one border flag; for example, EndChr sets
        // the right border and SeparatorDelimiterChar sets the diagonal-down flag.
        switch (this.GetCurrentKind())
        {
        case NodeKind4.BegChr:
            pr.SetLeftBorder(GetBoolValue(prop));
            break;
        case NodeKind4.EndChr:
            pr.SetRightBorder(GetBoolValue(prop));
            break;
        case NodeKind4.GrowDelimiter:
            pr.SetBottomBorder(GetBoolValue(prop));
            break;
        case NodeKind4.BegGroupDelimiterChar:
            pr.SetTopBorder(GetBoolValue(prop));
            break;
        case NodeKind4.EndGroupDelimiterChar:
            pr.SetInsideHorizontal(GetBoolValue(prop));
            break;
        case NodeKind4.CloseDelimiters:
            pr.SetInsideVertical(GetBoolValue(prop));
            break;
        case NodeKind4.OpenDelimiters:
            pr.SetDiagonalUp(GetBoolValue(prop));
            break;
        case NodeKind4.SeparatorDelimiterChar:
            pr.SetDiagonalDown(GetBoolValue(prop));
            break;
        }
    }

    private void ApplyProperty(MathScriptNode nModee, ByteBuffer3 prop)
    {
        // bkmi receives a Boolean, a parsed numeral form or a character, depending on the kind.
        // ChrNaryDoubleStruck and AccentChar arrive through helpers for NAry nodes, while the
        // other three kinds come straight from ApplyValue.
        switch (this.GetCurrentKind())
        {
        case NodeKind4.ChrNaryDoubleStruck:
            nModee.bkmi(GetBoolValue(prop));
            break;
        case NodeKind4.GrowAccent:
            nModee.bkmi(EnumStringConverter.ParseNumeralForm(prop.dzoy()));
            break;
        case NodeKind4.StretchAccent:
            nModee.bkmj(GetBoolValue(prop));
            break;
        case NodeKind4.Transparent:
            nModee.bkml(GetBoolValue(prop));
            break;
        case NodeKind4.AccentChar:
            nModee.bkmi(GetCharValue(prop));
            break;
        }
    }

    private void ApplyProperty(MathArray array, ByteBuffer3 prop)
    {
        // JustificationType comes through ApplyJustification and the two distribution kinds
        // through ApplyDistribution; ApplyValue sends ColumnGap and RowGap here directly.
        switch (this.GetCurrentKind())
        {
        case NodeKind4.JustificationType:
            array.aqvk(PropertyHelper.angx(prop.dzoy()));
            break;
        case NodeKind4.ColumnGap:
            array.aqvk(GetBoolValue(prop));
            break;
        case NodeKind4.RowGap:
            array.aqvl(GetBoolValue(prop));
            break;
        case NodeKind4.ColumnDistribution:
            array.aqvk(GetIntValue(prop));
            break;
        case NodeKind4.RowDistribution:
            array.aqvk(GetSpacingKind(prop));
            break;
        }
    }

    private void ApplyProperty(DelimiterInfo bar, ByteBuffer3 prop)
    {
        // The kinds map onto the bjgn, bjgo and bjgp overloads; ChrNaryDoubleStruck reaches this
        // method only for Delimiter nodes, through ApplyDelimiterOrNAry.
        switch (this.GetCurrentKind())
        {
        case NodeKind4.BarTop:
            bar.bjgn(GetCharValue(prop));
            break;
        case NodeKind4.OverBarTop:
            bar.bjgo(GetCharValue(prop));
            break;
        case NodeKind4.ChrNaryDoubleStruck:
            bar.bjgn(GetBoolValue(prop));
            break;
        case NodeKind4.BarPos:
            bar.bjgp(GetCharValue(prop));
            break;
        case NodeKind4.HideBrack:
            bar.bjgn(EnumStringConverter.ParseFrameWrap(prop.dzoy()));
            break;
        }
    }
    
    private void ApplyProperty(MathBarNode bar, ByteBuffer3 prop)
    {
        if (this.GetCurrentKind() == NodeKind4.Emph)
        {
            bar.dpbw(EnumStringConverter.ParseContentControlLock(prop.dzoy()));
        }
    }

    private void ApplyProperty(GroupCharacterMath group, ByteBuffer3 prop)
    {
        // GroupCharacter nodes receive Emph through ApplyEmphasis, AccentChar through
        // ApplyAccentChar, and OpEmu directly from ApplyValue.
        switch (this.GetCurrentKind())
        {
        case NodeKind4.Emph:
            group.Position(EnumStringConverter.ParseContentControlLock(prop.dzoy()));
            break;
        case NodeKind4.OpEmu:
            group.Style(EnumStringConverter.ParseDocumentViewType(prop.dzoy()));
            break;
        case NodeKind4.AccentChar:
            group.GroupCharacter(GetCharValue(prop));
            break;
        }
    }

    private void ApplyProperty(MathMatrixNode matrix, ByteBuffer3 prop)
    {
        // cgrw is overloaded for string-parsed, Boolean, integer and spacing-kind values.
        // ColumnDistribution reaches this method through ApplyDistribution for Matrix nodes and
        // writes to cgrz.
        switch (this.GetCurrentKind())
        {
        case NodeKind4.JustificationType:
            matrix.cgrw(PropertyHelper.angx(prop.dzoy()));
            break;
        case NodeKind4.PlcHide:
            matrix.cgrw(GetBoolValue(prop));
            break;
        case NodeKind4.RowSpacing:
            matrix.cgrw(GetIntValue(prop));
            break;
        case NodeKind4.RowSpacingRule:
            matrix.cgrw(GetSpacingKind(prop));
            break;
        case NodeKind4.ColumnSpacing:
            matrix.cgrx(GetIntValue(prop));
            break;
        case NodeKind4.ColumnDistribution:
            matrix.cgrz(GetIntValue(prop));
            break;
        case NodeKind4.RowDistribution:
            matrix.cgrx(GetSpacingKind(prop));
            break;
        }
    }
    
    private void ApplyAlignment(ByteBuffer3 prop)
    {
        // SupSubAlign only records the index, and SubSupAlign writes into the shared alignment
        // object; both are handed on when ApplyRunStyles reaches EqArrayPr.
        switch (this.GetCurrentKind())
        {
        case NodeKind4.SupSubAlign:
            this.alignmentIndex = GetIntValue(prop);
            break;
        case NodeKind4.SubSupAlign:
            this.alignment.SetAlignment(WordEnumMappings.ParseHorizontalAlignment(prop.dzoy()));
            break;
        }
    }
    
    private void ApplyProperty(AccentObject bar, ByteBuffer3 prop)
    {
        if (this.GetCurrentKind() == NodeKind4.AccentChar)
        {
            bar.dthz(GetCharValue(prop));
        }
    }
    
    private static void ApplyProperty(MathObjectAdapter bar, ByteBuffer3 prop)
    {
        // Static and not kind-checked: any nonzero integer becomes the spacing, while zero leaves
        // the current spacing untouched.
        var vertAlign = GetIntValue(prop);
            
        if (vertAlign != 0)
        {
            bar.Spacing(vertAlign);
        }
    }
    
    private void ApplyProperty(SubSuperscriptMatcher opEmu, ByteBuffer3 prop)
    {
        if (this.GetCurrentKind() == NodeKind4.AmpersCharacterReference)
        {
            opEmu.SetFlag(GetBoolValue(prop));
        }
    }
    
    private void ApplyDelimiterOrNAry(ByteBuffer3 prop)
    {
        // Delimiter and NAry nodes share this kind; any other math object type throws
        // InvalidOperationException.
        switch (this.GetMathNode().agdw())
        {
        case ZenbeMex.Math.MathObjectType.Delimiter:
            this.ApplyProperty((DelimiterInfo)(object)this.GetMathNode(), prop);
            break;
        case ZenbeMex.Math.MathObjectType.NAry:
            this.ApplyProperty((MathScriptNode)(object)this.GetMathNode(), prop);
            break;
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076631792));
        }
    }

    private void ApplyEmphasis(ByteBuffer3 prop)
    {
        // Emph is valid only on Bar and GroupCharacter nodes; other types throw.
        switch (this.GetMathNode().agdw())
        {
        case ZenbeMex.Math.MathObjectType.Bar:
            this.ApplyProperty((MathBarNode)this.GetMathNode(), prop);
            break;
        case ZenbeMex.Math.MathObjectType.GroupCharacter:
            this.ApplyProperty((GroupCharacterMath)this.GetMathNode(), prop);
            break;
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076631775));
        }
    }

    private void ApplyJustification(ByteBuffer3 prop)
    {
        // Justification applies only to Array and Matrix nodes; other types throw.
        switch (this.GetMathNode().agdw())
        {
        case ZenbeMex.Math.MathObjectType.Array:
            this.ApplyProperty((MathArray)this.GetMathNode(), prop);
            break;
        case ZenbeMex.Math.MathObjectType.Matrix:
            this.ApplyProperty((MathMatrixNode)this.GetMathNode(), prop);
            break;
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076631690));
        }
    }

    private void ApplyAccentChar(ByteBuffer3 prop)
    {
        // AccentChar is accepted for Accent, GroupCharacter and NAry nodes, and each of them
        // receives the first character of the value.
        var mathObjectType = this.GetMathNode().agdw();
            
        switch (mathObjectType)
        {
        case ZenbeMex.Math.MathObjectType.Accent:
            this.ApplyProperty((AccentObject)this.GetMathNode(), prop);
            break;
        case ZenbeMex.Math.MathObjectType.GroupCharacter:
            this.ApplyProperty((GroupCharacterMath)this.GetMathNode(), prop);
            break;
        case ZenbeMex.Math.MathObjectType.NAry:
            this.ApplyProperty((MathScriptNode)this.GetMathNode(), prop);
            break;
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076631630));
        }
    }

    private void ApplyDistribution(ByteBuffer3 prop)
    {
        // Distribution kinds apply only to Array and Matrix nodes; other types throw.
        switch (this.GetMathNode().agdw())
        {
        case ZenbeMex.Math.MathObjectType.Array:
            this.ApplyProperty((MathArray)this.GetMathNode(), prop);
            break;
        case ZenbeMex.Math.MathObjectType.Matrix:
            this.ApplyProperty((MathMatrixNode)this.GetMathNode(), prop);
            break;
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076631613));
        }
    }
    
    private NodeKind4 GetCurrentKind()
    {
        // Reads the kind through bhnv(), whereas the RPr checks in ApplyMathFont and
        // ApplySeparators go through bhnw().
        return cbxi.cysq().bhnv().cxec().coze();
    }

    private MathNode GetMathNode()
    {
        // Null when zzx() is not an OfficeMath; in that case the type checks that call agdw() on
        // the result fail with NullReferenceException.
        return (cbxm().zzx() as ZenbeMex.Math.OfficeMath)?.fgyi();
    }

    private static MathSpacingKind GetSpacingKind(ByteBuffer3 prop)
    {
        var str = GetIntValue(prop);
        // Negative values map to Single, 0 through 4 are cast directly, and larger values map to
        // Multiple; for example, -2 gives Single, 3 gives (MathSpacingKind)3 and 9 gives Multiple.
        return str < 0 ? MathSpacingKind.Single : str <= 4 ? (MathSpacingKind)str : MathSpacingKind.Multiple;
    }
    
    public FontProperties MathProperties()
    {
        // Falls back to a new FontProperties when zzx() is not an OfficeMath; otherwise returns
        // the math object's own fgyj() result.
        var omathPar = new FontProperties();

        if (cbxm().zzx() is ZenbeMex.Math.OfficeMath officeMath)
        {
            omathPar = officeMath.fgyj();
        }

        return omathPar;
    }

    public ParagraphFormatData2 NewMathSettings()
    {
        // Returns a new ParagraphFormatData2 on every call; nothing is cached.
        return new ParagraphFormatData2();
    }
}
