/// <summary>
/// Replays layout records against drawing state. Each record's code from cohl is offered to three
/// handler methods in turn, for state, value and transform. Then, unless suppressDrawing is set, a
/// drawing switch casts the payload from cohn to the type that code implies and either calls dxnx
/// or dxny directly or hands it to a Process overload. The Process overloads append figures to
/// GetPageFooter().bmlh() only while its ehzc() is true. A payload that does not match its code
/// fails at the cast.
/// </summary>
internal sealed class EventDispatcher : LayoutContextBase {
    /// <summary>
    /// When true, only the state, value and transform handlers run. The single-argument constructor
    /// passes false.
    /// </summary>
    private readonly bool suppressDrawing;
    public EventDispatcher(LayoutContext4 context) : this(context, false) {
    }
    public EventDispatcher(LayoutContext4 context, bool suppressDrawing) : base(context, true) {
        this.suppressDrawing = suppressDrawing;
    }
    /// <summary>
    /// The code sets of the three handlers and of the switch below are disjoint, so each code is
    /// acted on in at most one place. Codes handled earlier just reach the default case here.
    /// </summary>
    public void DispatchEvent(ldb record) {
        DispatchStateEvent(record);
        DispatchValueEvent(record);
        DispatchTransformEvent(record);
        if (suppressDrawing) {
            return;
        }
        BuiltinStyleCode code = record.cohl();
        switch (code) {
        case (BuiltinStyleCode)29:
            dxnx.cyhy(((wkd)(object)record.cohn()).etru());
            return;

        case (BuiltinStyleCode)75:
            Process((ppp)(object)record.cohn());
            return;

        case (BuiltinStyleCode)30:
            dxnx.cyhx(((BoundsBox)(object)record.cohn()).GetBounds());
            return;

        case (BuiltinStyleCode)26:
            dxnx.cyhy(((xhl)(object)record.cohn()).ezvv());
            return;

        case (BuiltinStyleCode)67:
            Process((bkf)(object)record.cohn());
            return;

        case (BuiltinStyleCode)28:
            dxnx.cyid();
            return;

        case (BuiltinStyleCode)2:
        case (BuiltinStyleCode)4:
        case (BuiltinStyleCode)5:
        case (BuiltinStyleCode)6:
        case (BuiltinStyleCode)41:
        case (BuiltinStyleCode)54:
        case (BuiltinStyleCode)85:
        case (BuiltinStyleCode)87:
        case (BuiltinStyleCode)88:
        case (BuiltinStyleCode)89:
            Process((CachedPathBuilder)(object)record.cohn());
            return;

        case (BuiltinStyleCode)45:
        case (BuiltinStyleCode)55:
            // The shape receives the footer's bmlj value before it is processed like the other
            // path-builder codes, so its path is built with that value in place.
            tos shape = (tos)(object)record.cohn();
            shape.efzk(GetPageFooter().bmlj());
            Process((CachedPathBuilder)shape);
            return;

        case (BuiltinStyleCode)3:
        case (BuiltinStyleCode)7:
        case (BuiltinStyleCode)8:
        case (BuiltinStyleCode)42:
        case (BuiltinStyleCode)43:
        case (BuiltinStyleCode)44:
        case (BuiltinStyleCode)46:
        case (BuiltinStyleCode)47:
        case (BuiltinStyleCode)86:
        case (BuiltinStyleCode)90:
        case (BuiltinStyleCode)91:
            Process((ElementBase)(object)record.cohn());
            return;

        case (BuiltinStyleCode)56:
        case (BuiltinStyleCode)92:
            Process((PathGeometryReader)(object)record.cohn());
            return;

        case (BuiltinStyleCode)83:
        case (BuiltinStyleCode)84:
        case (BuiltinStyleCode)108:
            Process((PayloadReaderBase)(object)record.cohn());
            return;

        case (BuiltinStyleCode)96:
        case (BuiltinStyleCode)97:
            Process((xna)(object)record.cohn());
            return;

        case (BuiltinStyleCode)38:
        case (BuiltinStyleCode)39:
        case (BuiltinStyleCode)49:
        case (BuiltinStyleCode)82:
        case (BuiltinStyleCode)93:
        case (BuiltinStyleCode)94:
        case (BuiltinStyleCode)95:
            // Seven codes share this one action of passing the record's key data to dxny.dzhb.
            dxny.dzhb(((TaskBase)(object)record.cohn()).GetKeyData());
            return;

        case (BuiltinStyleCode)40:
            dxny.dzhb(((ltw)(object)record.cohn()).csjv());
            return;

        case (BuiltinStyleCode)37:
            dxnx.cyhy(((Int32Element)(object)record.cohn()).GetValue());
            return;

        // Codes 62 to 64 make the same ehyz call that ends the fill processing below.
        case (BuiltinStyleCode)62:
        case (BuiltinStyleCode)63:
        case (BuiltinStyleCode)64:
            GetPageFooter().bmlh().ehyz();
            return;

        case (BuiltinStyleCode)68:
            GetPageFooter().bmlh().ehyu();
            return;

        case (BuiltinStyleCode)59:
            GetPageFooter().bmlh().ehyv();
            return;

        case (BuiltinStyleCode)61:
            GetPageFooter().bmlh().ehyx();
            return;

        case (BuiltinStyleCode)60:
            GetPageFooter().bmlh().ehyw();
            return;
        // Unlisted codes, including all those handled by the three earlier methods, end here and
        // draw nothing.
        default: return;
        }
    }
    /// <summary>
    /// Code 33 calls cyhy with no argument and 34 passes cpxt. The nested ifs act as a two-case
    /// switch, and all other codes do nothing.
    /// </summary>
    private void DispatchStateEvent(ldb record) {
        BuiltinStyleCode code = record.cohl();
        if (code != (BuiltinStyleCode)33) {
            if (code == (BuiltinStyleCode)34) {
                dxnx.cyhx(((liz)(object)record.cohn()).cpxt());
                return;
            }
        } else {
            dxnx.cyhy();
        }
    }
    private void DispatchValueEvent(ldb record) {
        switch (record.cohl()) {
        case (BuiltinStyleCode)27:
            dxnx.cyhx(((PositionHolder)(object)record.cohn()).GetPosition());
            return;

        case (BuiltinStyleCode)25:
            dxnx.cyhx(((ValueHolder)(object)record.cohn()).GetValue());
            return;

        case (BuiltinStyleCode)18:
            dxnx.cyhx(((StateReader)(object)record.cohn()).GetState());
            return;

        case (BuiltinStyleCode)19:
            dxnx.cyhx(((StateRecord)(object)record.cohn()).GetState());
            return;

        case (BuiltinStyleCode)20:
            dxnx.cyhx(((hbg)(object)record.cohn()).bnqr());
            return;

        case (BuiltinStyleCode)22:
            dxnx.cyhx(((KindReader2)(object)record.cohn()).GetKind());
            return;

        case (BuiltinStyleCode)24:
            dxnx.cyhy(((ResultNode)(object)record.cohn()).Result());
            return;

        case (BuiltinStyleCode)57:
            dxnx.cyhx(((CompressionModeRecord)(object)record.cohn()).GetMode());
            return;
        default: return;
        }
    }
    private void DispatchTransformEvent(ldb record) {
        BuiltinStyleCode code = record.cohl();
        switch (code) {
        case (BuiltinStyleCode)17:
            dxnx.cyif().bpbg(((LevelRecord)(object)record.cohn()).Level());
            return;

        case (BuiltinStyleCode)36:
            RecordHeader8 header = (RecordHeader8)(object)record.cohn();
            dxnx.cyif().dduu(header.Header(), header.Kind());
            return;

        case (BuiltinStyleCode)35:
            // Unlike code 36, which takes the order mode from its record, code 35 always applies
            // mode 4.
            dxnx.cyif().dduu(((ipl)(object)record.cohn()).cbdj(), (MatrixOrderMode)4);
            return;

        case (BuiltinStyleCode)11:
            dxnx.cyif().bpbf(((MeasuredSizeBox)(object)record.cohn()).Size());
            return;

        case (BuiltinStyleCode)12:
            dxnx.cyif().bpbf(((PointAnchor2)(object)record.cohn()).Position());
            return;

        case (BuiltinStyleCode)9:
            dxnx.cyif().bpbg(((bpz)(object)record.cohn()).amph());
            return;

        case (BuiltinStyleCode)10:
            dxnx.cyif().bpbg(((OriginTracker)(object)record.cohn()).Origin());
            return;

        case (BuiltinStyleCode)31:
            dxnx.cyif().bpbf(((ValueHolder2)(object)record.cohn()).GetValue());
            return;

        case (BuiltinStyleCode)32:
            dxnx.cyif().bpbg(((StateHolder)(object)record.cohn()).Context());
            return;
        default: return;
        }
    }
    /// <summary>
    /// When dkwo is true, cyhx is not called at all, and only draw mode 5 triggers cyia. Otherwise
    /// the position and mode go to cyhx.
    /// </summary>
    private void Process(ppp move) {
        if (move.dkwo()) {
            if (move.dkwp() == (DrawMode)5) {
                dxnx.cyia();
            }
            return;
        }
        dxnx.cyhx(move.dkwn(), move.dkwp());
    }
    /// <summary>
    /// Does nothing when bmlh has no ehzb object. Otherwise ehza runs, the fill mode converted from
    /// bmlc is applied before cyhx receives the object and akds, and ehyz closes the sequence.
    /// </summary>
    private void Process(bkf fill) {
        if (GetPageFooter().bmlh().ehzb() == null) {
            return;
        }
        GetPageFooter().bmlh().ehza();
        GetPageFooter().bmlh().ehzb().aegy(StyleFactory.ToFillMode(GetPageFooter().bmlc()));
        dxnx.cyhx(GetPageFooter().bmlh().ehzb(), fill.akds());
        GetPageFooter().bmlh().ehyz();
    }
    /// <summary>
    /// Text for which bftd is true is skipped. Otherwise the line is shaped from footer and header
    /// settings, and the origin comes from the text unless bmlb is true. In that case the footer's
    /// bmlg origin replaces it and cyhx first receives the box from that origin and the layout
    /// size. Paths from the renderer are appended only while ehzc is true.
    /// </summary>
    private void Process(FontSpec2 font, float x, float y, PathData2 text) {
        if (text.bftd()) {
            return;
        }
        System.Drawing.PointF origin;
        ShapedLine line = text.bftb(GetPageFooter().bmkv(), GetPageFooter().fjri, GetPageFooter().bmle(), GetPageHeader().Metrics(), GetPageHeader().Source().abhf());
        origin = text.bftc();
        // Set when the text has a non-null bfti value, and passed on to the renderer.
        bool hasExtraData = text.bfti() != null;
        if (GetPageFooter().bmlb()) {
            origin = GetPageFooter().bmlg();
            dxnx.cyhx(GeometryHelper3.evjb(origin, line.GetLayoutSize()));
        }
        afz renderer = new afz(GetPageFooter(), line, origin, font, x, y, hasExtraData, null);
        if (GetPageFooter().bmlh().ehzc()) {
            foreach (PathData path in renderer.acfu()) {
                GetPageFooter().bmlh().ehyu(path);
            }
        }
    }
    private void Process(PayloadReaderBase payload) {
        Process(payload.bmeu(), payload.bmes(), payload.bmet(), payload.bmev());
    }
    /// <summary>
    /// Every run is drawn with the same font and position taken from the container.
    /// </summary>
    private void Process(xna runs) {
        foreach (PathData2 run in runs.faxp()) {
            Process(runs.faxo(), runs.faxm(), runs.faxn(), run);
        }
    }
    /// <summary>
    /// When ehzc is true, each figure is appended, and a figure whose copl is true is followed by
    /// ehyx. The early HasNoPoints return is the only guard before Points() is indexed at
    /// PointCount() - 1.
    /// </summary>
    private void Process(PathGeometryReader geometry) {
        if (geometry.HasNoPoints()) {
            return;
        }
        if (GetPageFooter().bmlh().ehzc()) {
            foreach (PathFigure figure in geometry.GetPaths(GetPageFooter().bmlg())) {
                GetPageFooter().bmlh().ehyt(figure);
                if (figure.copl()) {
                    GetPageFooter().bmlh().ehyx();
                }
            }
        }
        dxnx.cyhx(geometry.Points()[geometry.PointCount() - 1]);
    }
    /// <summary>
    /// Closed builders are skipped. The figure is built even when ehzc is false, because its coph
    /// position is still needed for cyhx when IsEmpty is true.
    /// </summary>
    private void Process(CachedPathBuilder builder) {
        if (builder.IsClosed()) {
            return;
        }
        PathFigure figure = builder.GetPath(GetPageFooter().bmlg());
        if (GetPageFooter().bmlh().ehzc()) {
            GetPageFooter().bmlh().ehyt(figure);
        }
        if (builder.IsEmpty()) {
            dxnx.cyhx(figure.coph());
        }
    }
    /// <summary>
    /// Elements whose acqy is true are skipped. Others are appended only while ehzc is true.
    /// </summary>
    private void Process(ElementBase element) {
        if (element.acqy()) {
            return;
        }
        if (GetPageFooter().bmlh().ehzc()) {
            GetPageFooter().bmlh().ehyt(element.acqx());
        }
    }
}
