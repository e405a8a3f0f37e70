using System;

internal sealed partial class QCm
{
    private readonly fCm tokenizer;
    /// <summary>
    /// Stays null unless the first root start tag seen in BeforeHtml carries a qualifying
    /// attribute. When several qualify, the last one in R() order wins, because the loop keeps
    /// overwriting. StripPrefix uses it only when MN.t accepts it, so a null value leaves every
    /// name as it is.
    /// </summary>
    private string namespacePrefix;
    /// <summary>
    /// Selects the branch in every mode switch. Each reprocess loop rereads it after a branch has
    /// changed it.
    /// </summary>
    private QCm.d mode;
    /// <summary>
    /// Holds a single saved mode. EnterRawText, EnterScriptData, EnterRcdata and the table-text
    /// path in ProcessCharacters write it. Text-mode end tags, end of file in Text mode and
    /// FlushTableText restore it. A second save overwrites the first, so only one level of return
    /// is kept.
    /// </summary>
    private QCm.d originalMode;
    /// <summary>
    /// Parse resets it to NoQuirks. ProcessDoctype sets it from the doctype, and any non-doctype
    /// token met in Initial mode sets Quirks. Apart from the TCm result, only the table-name start
    /// tag in ProcessStartTagInBody reads it.
    /// </summary>
    private KCm quirksMode;
    /// <summary>
    /// Starts true on each Parse and is only ever set to false afterwards. The frameset branch of
    /// ProcessStartTagInBody is the one place that reads it.
    /// </summary>
    private bool framesetOk;
    /// <summary>
    /// Three start-tag branches set it. ProcessCharacters consumes it on the next character token
    /// by calling text.c(). Parse clears it when any other kind of token arrives first, so it
    /// affects at most the character run right after the tag.
    /// </summary>
    private bool ignoreLineFeed;
    /// <summary>
    /// Root node that T returns. It is made by CreateElement with push true, so it is never
    /// appended to a parent; it is only handed to openElements.t.
    /// </summary>
    private VCm htmlElement;
    /// <summary>
    /// Kept after InHead ends so that AfterHead can give it back to openElements while a late
    /// head-only tag is processed.
    /// </summary>
    private VCm headElement;
    /// <summary>
    /// While it is non-null, form start tags are ignored in body and table modes. The form end tag
    /// clears it before any other step, and the synthesized form path in ProcessStartTagInBody
    /// clears it itself.
    /// </summary>
    private VCm formElement;
    /// <summary>
    /// Fixed for the whole parse. It decides whether the -746484699 start tag sends its content to
    /// EnterRawText or, in the head, enters InHeadNoscript.
    /// </summary>
    private readonly bool scriptingEnabled;
    /// <summary>
    /// Fixed for the whole parse. Only the catch-all branch of ProcessStartTagInBody consults it,
    /// and only for the -746493923 name, where it lets tag.m() keep the element out of
    /// openElements.
    /// </summary>
    private readonly bool honorSelfClosing;
    /// <summary>
    /// Indexed from 0 upward. Most loops walk it from N() - 1 down to 0, and index 0 is where
    /// MergeAttributesIntoRoot and FosterParent's no-table fallback look.
    /// </summary>
    private readonly FCm openElements = new FCm();
    /// <summary>
    /// Entries may be null, and IsMarkerOrOpen treats a null entry as a stop, so
    /// ReconstructFormattingElements never goes back past one. The c() call made when a caption, a
    /// cell or one of three body names opens is paired with a t() call when that element closes.
    /// </summary>
    private readonly bCm formattingElements = new bCm();
    /// <summary>
    /// Collects character data while mode is InTableText. FlushTableText checks m() on it to decide
    /// whether the text is fostered or inserted in place.
    /// </summary>
    private readonly ACm pendingTableText = new ACm();

    /// <summary>
    /// Only stores settings. All per-document state is set by Parse, so construction alone builds
    /// nothing.
    /// </summary>
    private QCm(fCm tokenizer, bool scriptingEnabled, bool honorSelfClosing)
    {
        this.tokenizer = tokenizer;
        this.scriptingEnabled = scriptingEnabled;
        this.honorSelfClosing = honorSelfClosing;
    }

    /// <summary>
    /// Creates one builder per call and runs Parse over the whole token stream before building the
    /// result, so no parse state is shared between calls.
    /// </summary>
    internal static TCm T(fCm tokenizer, bool scriptingEnabled, bool honorSelfClosing)
    {
        QCm builder = new QCm(tokenizer, scriptingEnabled, honorSelfClosing);
        builder.Parse();
        return new TCm(builder.htmlElement, builder.quirksMode);
    }

    /// <summary>
    /// Fields are reset first, so the first token always meets Initial mode, a stack after
    /// openElements.c(), null pointers and NoQuirks. The do-while tests the token kind only after
    /// handling it, so the EndOfFile token is itself dispatched to ProcessEndOfFile before the loop
    /// stops.
    /// </summary>
    private void Parse()
    {
        this.htmlElement = null;
        this.headElement = null;
        this.formElement = null;
        this.openElements.c();
        this.quirksMode = KCm.NoQuirks;
        this.framesetOk = true;
        this.ignoreLineFeed = false;
        this.mode = QCm.d.Initial;
        NCm token;
        do
        {
            // Computed before each read from the stack the previous token left, so the tokenizer
            // is told whether default-namespace rules hold where the next token starts.
            bool inHtmlContent = this.openElements.u() || this.IsCurrentNodeHtml();
            token = tokenizer.Y(inHtmlContent);
            // Any non-character token clears the flag, so a tag, comment or doctype between the
            // flag-setting tag and the text cancels its effect.
            if (token.c() != iCm.Character)
            {
                this.ignoreLineFeed = false;
            }
            // Only the foreign start-tag path sets this outer flag. The mode handlers run their
            // own reprocess loops and return only when they are done.
            bool reprocess = true;
            while (reprocess)
            {
                reprocess = false;
                switch (token.c())
                {
                    case iCm.Character:
                        // The same token kind is routed by the stack: under default rules it goes
                        // through the mode switch, otherwise ProcessForeignCharacters inserts it
                        // directly.
                        if (this.UsesHtmlRules(token))
                        {
                            this.ProcessCharacters((LCm)token);
                            break;
                        }
                        this.ProcessForeignCharacters((LCm)token);
                        break;
                    case iCm.Doctype:
                        // A doctype that arrives while foreign rules apply is dropped without
                        // touching mode or quirks.
                        if (!this.UsesHtmlRules(token))
                        {
                            break;
                        }
                        this.ProcessDoctype((MCm)token);
                        break;
                    case iCm.Tag:
                        sCm tag = (sCm)token;
                        if (tag.b())
                        {
                            if (this.UsesHtmlRules(token))
                            {
                                this.ProcessStartTag(tag);
                                break;
                            }
                            // A true result means the stack was unwound to a default-namespace
                            // node or an integration point. The tag is then dispatched again, and
                            // UsesHtmlRules judges it against the new stack.
                            reprocess = this.ProcessForeignStartTag(tag);
                            break;
                        }
                        if (this.UsesHtmlRules(token))
                        {
                            this.ProcessEndTag(tag);
                            break;
                        }
                        this.ProcessForeignEndTag(tag);
                        break;
                    // Comment tokens are discarded in every mode: no node is added and the mode is
                    // unchanged.
                    case iCm.Comment:
                        break;
                    // Every remaining kind, EndOfFile included, lands here. The do-while condition
                    // then ends the loop only for EndOfFile.
                    default:
                        this.ProcessEndOfFile();
                        break;
                }
            }
        } while (token.c() != iCm.EndOfFile);
    }

    /// <summary>
    /// Picks the rule set for a token by checking, in order: whether openElements.u() holds,
    /// whether the node B() returns is in the default namespace, the text integration point, one
    /// name-and-namespace pair, the other integration point, and end of file. A token that passes
    /// none of these, such as most end tags under a foreign node, goes to the foreign handlers.
    /// </summary>
    private bool UsesHtmlRules(NCm token)
    {
        if (this.openElements.u())
        {
            return true;
        }
        if (this.IsCurrentNodeHtml())
        {
            return true;
        }
        if (this.IsMathMlTextIntegrationPoint())
        {
            sCm tag = token as sCm;
            // At the text integration point, every start tag except the two excluded names uses
            // default rules, and so do character tokens. Those two names, end tags and other
            // tokens fall through to the later checks.
            if (tag != null && tag.b() && tag.n() != YFP.O(-746496918) && tag.n() != YFP.O(-746496929))
            {
                return true;
            }
            if (token.c() == iCm.Character)
            {
                return true;
            }
        }
        VCm current = this.openElements.B();
        // A node named -746497007 in the -746496952 namespace lets a -745849484 start tag use
        // default rules. That start tag reaches the body branch that opens an element in the
        // -745955171 namespace.
        if (current.x() == YFP.O(-746496952) && current.l() == YFP.O(-746497007))
        {
            sCm tag = token as sCm;
            if (tag != null && tag.b() && tag.n() == YFP.O(-745849484))
            {
                return true;
            }
        }
        // At the other kind of integration point, any start tag or character token uses default
        // rules, but end tags still do not.
        if (this.IsHtmlIntegrationPoint())
        {
            sCm tag = token as sCm;
            if (tag != null && tag.b())
            {
                return true;
            }
            if (token.c() == iCm.Character)
            {
                return true;
            }
        }
        // End of file always takes the mode path, so ProcessEndOfFile runs however deep in foreign
        // content the stack is.
        if (token.c() == iCm.EndOfFile)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only a doctype met in Initial mode counts; later ones are ignored. Mode moves to BeforeHtml
    /// before any check, so every return below leaves Initial. The checks run in a fixed order and
    /// the first hit decides: the Quirks outcomes come before the two LimitedQuirks ones, and
    /// NoQuirks is the fall-through.
    /// </summary>
    private void ProcessDoctype(MCm doctype)
    {
        if (this.mode != QCm.d.Initial)
        {
            return;
        }
        this.mode = QCm.d.BeforeHtml;
        // doctype.m() alone forces Quirks, before the name is even compared.
        if (doctype.m())
        {
            this.quirksMode = KCm.Quirks;
            return;
        }
        // The name must equal the root-name constant. It is compared with ==, so the match is
        // case-sensitive.
        if (doctype.n() != YFP.O(-745848072))
        {
            this.quirksMode = KCm.Quirks;
            return;
        }
        // The array is rebuilt on every call. The loop returns at the first entry that B() starts
        // with, ignoring case, so the order of entries does not change the outcome.
        string[] quirkyPrefixes = new string[]
        {
            YFP.O(-746497010), YFP.O(-746496545), YFP.O(-746496622), YFP.O(-746496669), YFP.O(-746496695), YFP.O(-746496745),
            YFP.O(-746495260), YFP.O(-746495287), YFP.O(-746495338), YFP.O(-746495372), YFP.O(-746495381), YFP.O(-746495415),
            YFP.O(-746495467), YFP.O(-746495477), YFP.O(-746494993), YFP.O(-746495031), YFP.O(-746495061), YFP.O(-746495115),
            YFP.O(-746495145), YFP.O(-746495176), YFP.O(-746495231), YFP.O(-746495766), YFP.O(-746495821), YFP.O(-746495844),
            YFP.O(-746495882), YFP.O(-746495931), YFP.O(-746495975), YFP.O(-746495530), YFP.O(-746495571), YFP.O(-746495647),
            YFP.O(-746495682), YFP.O(-746494219), YFP.O(-746494241), YFP.O(-746494296), YFP.O(-746494343), YFP.O(-746494413),
            YFP.O(-746493955), YFP.O(-746494038), YFP.O(-746494114), YFP.O(-746494175), YFP.O(-746494733), YFP.O(-746494769),
            YFP.O(-746494846), YFP.O(-746494872), YFP.O(-746494901), YFP.O(-746494954), YFP.O(-746494965), YFP.O(-746494505),
            YFP.O(-746494531), YFP.O(-746494585), YFP.O(-746494634), YFP.O(-746494661), YFP.O(-746494689), YFP.O(-746493185),
            YFP.O(-746493247)
        };
        if (doctype.B() != null)
        {
            for (int i = 0; i < quirkyPrefixes.Length; i++)
            {
                if (doctype.B().StartsWith(quirkyPrefixes[i], System.StringComparison.OrdinalIgnoreCase))
                {
                    this.quirksMode = KCm.Quirks;
                    return;
                }
            }
        }
        // Unlike the prefix list, these three values must equal B() exactly, still ignoring case.
        string[] quirkyIds = new string[] { YFP.O(-746493265), YFP.O(-746493326), YFP.O(-745848072) };
        if (doctype.B() != null)
        {
            for (int i = 0; i < quirkyIds.Length; i++)
            {
                if (doctype.B().Equals(quirkyIds[i], System.StringComparison.OrdinalIgnoreCase))
                {
                    this.quirksMode = KCm.Quirks;
                    return;
                }
            }
        }
        // This check on b() uses ==, so it is case-sensitive and a null b() never matches.
        if (doctype.b() == YFP.O(-746493349))
        {
            this.quirksMode = KCm.Quirks;
            return;
        }
        // The same two prefixes give different results depending on b(). Example: a B() starting
        // with the -746493436 prefix and no b() returns Quirks here. The same B() with any
        // non-null b() skips this block and is caught further down as LimitedQuirks.
        if (doctype.b() == null && doctype.B() != null)
        {
            if (doctype.B().StartsWith(YFP.O(-746493436), System.StringComparison.OrdinalIgnoreCase) || doctype.B().StartsWith(YFP.O(-746492957), System.StringComparison.OrdinalIgnoreCase))
            {
                this.quirksMode = KCm.Quirks;
                return;
            }
        }
        // These two prefixes mean LimitedQuirks whatever b() holds, provided no earlier check
        // matched.
        if (doctype.B() != null)
        {
            if (doctype.B().StartsWith(YFP.O(-746493002), System.StringComparison.OrdinalIgnoreCase) || doctype.B().StartsWith(YFP.O(-746493027), System.StringComparison.OrdinalIgnoreCase))
            {
                this.quirksMode = KCm.LimitedQuirks;
                return;
            }
        }
        if (doctype.b() != null && doctype.B() != null)
        {
            if (doctype.B().StartsWith(YFP.O(-746493436), System.StringComparison.OrdinalIgnoreCase) || doctype.B().StartsWith(YFP.O(-746492957), System.StringComparison.OrdinalIgnoreCase))
            {
                this.quirksMode = KCm.LimitedQuirks;
                return;
            }
        }
        this.quirksMode = KCm.NoQuirks;
    }

    /// <summary>
    /// Dispatches a start tag by mode. Branches that switch mode without consuming the tag set
    /// reprocess. The Initial, BeforeHtml, BeforeHead chain can therefore take several passes for
    /// one tag, creating the implied root and head on the way.
    /// </summary>
    private void ProcessStartTag(sCm tag)
    {
        string name = tag.n();
        bool reprocess = true;
        while (reprocess)
        {
            reprocess = false;
            switch (this.mode)
            {
                case QCm.d.Initial:
                    // A tag seen before any doctype forces Quirks, the same outcome as a document
                    // without a doctype.
                    this.quirksMode = KCm.Quirks;
                    this.mode = QCm.d.BeforeHtml;
                    reprocess = true;
                    break;
                case QCm.d.BeforeHtml:
                    if (name == YFP.O(-745848072))
                    {
                        // The root is made with CreateElement rather than InsertElement, so it has
                        // no parent; push true hands it to openElements. Its attributes are then
                        // scanned, because the root start tag in BeforeHtml is the only place
                        // namespacePrefix is set.
                        this.htmlElement = this.CreateElement(YFP.O(-745848072), YFP.O(-746484367), tag.g(), true);
                        foreach (mCm attribute in this.htmlElement.R())
                        {
                            // An attribute qualifies when its n() equals the -745670536 constant
                            // and its t() starts with -745933835, compared ordinally. Substring(6)
                            // drops the first six characters of t(). The rest is kept only if MN.t
                            // accepts it and it holds no colon, and the -745844016 constant is
                            // then appended.
                            if (attribute.n() == YFP.O(-745670536) && attribute.t().StartsWith(YFP.O(-745933835), System.StringComparison.Ordinal))
                            {
                                string prefix = attribute.t().Substring(6);
                                if (MN.t(prefix) && prefix.IndexOf(':') < 0)
                                {
                                    this.namespacePrefix = prefix + YFP.O(-745844016);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other start tag gets an implied root without attributes and is
                        // reprocessed in BeforeHead.
                        this.htmlElement = this.CreateElement(YFP.O(-745848072), YFP.O(-746484367), new OCm(), true);
                        reprocess = true;
                    }
                    this.mode = QCm.d.BeforeHead;
                    break;
                case QCm.d.BeforeHead:
                    if (name == YFP.O(-745848072))
                    {
                        // A second root-name start tag creates nothing; its attributes are merged
                        // into openElements[0].
                        this.MergeAttributesIntoRoot(tag.g());
                    }
                    else if (name == YFP.O(-745897631))
                    {
                        this.headElement = this.InsertHtmlElement(YFP.O(-745897631), tag.g(), true, false);
                        this.mode = QCm.d.InHead;
                    }
                    else
                    {
                        // Any other tag implies a head with no attributes. headElement points at
                        // it and the tag is reprocessed in InHead.
                        this.headElement = this.InsertHtmlElement(YFP.O(-745897631), new OCm(), true, false);
                        this.mode = QCm.d.InHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InHead:
                    reprocess = this.ProcessStartTagInHead(tag, false);
                    break;
                case QCm.d.InHeadNoscript:
                    if (name == YFP.O(-745848072))
                    {
                        this.MergeAttributesIntoRoot(tag.g());
                    }
                    else if (name == YFP.O(-745916319) || name == YFP.O(-745915536) || name == YFP.O(-746493088) || name == YFP.O(-746493114))
                    {
                        // Four names are inserted without push, so they take no children and the
                        // mode stays InHeadNoscript.
                        this.InsertHtmlElement(name, tag.g(), false, false);
                    }
                    else if (name == YFP.O(-746493097) || name == YFP.O(-745915622))
                    {
                        this.InsertHtmlElement(name, tag.g(), true, false);
                        this.EnterRawText();
                    }
                    else if (name != YFP.O(-745897631) && name != YFP.O(-746484699))
                    {
                        // Any other name except the head name and -746484699 calls v() and is
                        // reprocessed in InHead. Those two names are ignored here.
                        this.openElements.v();
                        this.mode = QCm.d.InHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.AfterHead:
                    if (name == YFP.O(-745848072))
                    {
                        // A root-name tag here goes to the body rules, which merge its attributes
                        // into the root.
                        reprocess = this.ProcessStartTagInBody(tag, false);
                    }
                    else if (name == YFP.O(-745852895))
                    {
                        this.InsertHtmlElement(name, tag.g(), true, false);
                        // An explicit body start tag clears framesetOk, so a later frameset start
                        // tag in the body is ignored.
                        this.framesetOk = false;
                        this.mode = QCm.d.InBody;
                    }
                    else if (name == YFP.O(-746453386))
                    {
                        this.InsertHtmlElement(name, tag.g(), true, false);
                        this.mode = QCm.d.InFrameset;
                    }
                    else if (name == YFP.O(-746003643) || name == YFP.O(-745916319) || name == YFP.O(-745915536) || name == YFP.O(-746493114) || name == YFP.O(-745672131) || name == YFP.O(-746493088) || name == YFP.O(-746493097) || name == YFP.O(-745915622) || name == YFP.O(-745852867))
                    {
                        // headElement goes back to openElements with t() for exactly the span of
                        // the in-head handling and is taken out with n() afterwards. The listed
                        // tags are therefore handled with the head on the stack even though InHead
                        // has already ended.
                        this.openElements.t(this.headElement);
                        reprocess = this.ProcessStartTagInHead(tag, false);
                        this.openElements.n(this.headElement);
                    }
                    else if (name != YFP.O(-745897631))
                    {
                        // Any other tag except a late head tag implies an empty body element and
                        // is reprocessed in InBody. The head-name tag is dropped.
                        this.InsertHtmlElement(YFP.O(-745852895), new OCm(), true, false);
                        this.mode = QCm.d.InBody;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InBody:
                    reprocess = this.ProcessStartTagInBody(tag, false);
                    break;
                case QCm.d.InTable:
                    reprocess = this.ProcessStartTagInTable(tag);
                    break;
                case QCm.d.InTableText:
                    // Before a start tag is handled, buffered table text is flushed.
                    // FlushTableText restores originalMode, and the tag runs again under it.
                    this.FlushTableText();
                    reprocess = true;
                    break;
                case QCm.d.InCaption:
                    // Nine table-structure names end the caption, but only when the caption name
                    // is in table scope. Implied end tags run, PopUntil reaches the caption,
                    // formattingElements.t() matches the c() made when the caption opened, and the
                    // tag reruns in InTable. Without the caption in scope, the tag is ignored.
                    if (name == YFP.O(-746427819) || name == YFP.O(-745972003) || name == YFP.O(-746484070) || name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750) || name == YFP.O(-745852904) || name == YFP.O(-745852927) || name == YFP.O(-745852695))
                    {
                        if (!this.HasElementInTableScope(YFP.O(-746427819), YFP.O(-746484367)))
                        {
                            break;
                        }
                        this.GenerateImpliedEndTags();
                        this.PopUntil(YFP.O(-746427819));
                        this.formattingElements.t();
                        this.mode = QCm.d.InTable;
                        reprocess = true;
                        break;
                    }
                    // Every other tag inside a caption follows the body rules without fostering.
                    reprocess = this.ProcessStartTagInBody(tag, false);
                    break;
                case QCm.d.InColumnGroup:
                    // In column-group mode a root-name tag defers to the body rules and the
                    // -745972003 name is inserted without push. Any other tag ends the group,
                    // unless only the root remains, in which case the tag is dropped.
                    if (name == YFP.O(-745848072))
                    {
                        reprocess = this.ProcessStartTagInBody(tag, false);
                    }
                    else if (name == YFP.O(-745972003))
                    {
                        this.InsertHtmlElement(name, tag.g(), false, false);
                    }
                    else if (!this.IsCurrentRootHtml())
                    {
                        this.openElements.v();
                        this.mode = QCm.d.InTable;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InTableBody:
                    if (name == YFP.O(-745852695))
                    {
                        // Before the row is pushed, the stack is cleared down to a section or
                        // root-name node, so the row is appended under that node.
                        this.ClearStackToTableBodyContext();
                        this.InsertHtmlElement(name, tag.g(), true, false);
                        this.mode = QCm.d.InRow;
                    }
                    else if (name == YFP.O(-745852927) || name == YFP.O(-745852904))
                    {
                        this.ClearStackToTableBodyContext();
                        // A cell name outside a row implies an empty row element and is
                        // reprocessed in InRow, where it becomes a cell.
                        this.InsertHtmlElement(YFP.O(-745852695), new OCm(), true, false);
                        this.mode = QCm.d.InRow;
                        reprocess = true;
                    }
                    else if (name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750) || name == YFP.O(-746427819) || name == YFP.O(-745972003) || name == YFP.O(-746484070))
                    {
                        // Section-level names end the current section only when
                        // HasTableBodyInTableScope finds one. The section is left after clearing
                        // to its context, and the tag reruns in InTable. Otherwise the tag is
                        // ignored.
                        if (!this.HasTableBodyInTableScope())
                        {
                            break;
                        }
                        this.ClearStackToTableBodyContext();
                        this.openElements.v();
                        this.mode = QCm.d.InTable;
                        reprocess = true;
                    }
                    else
                    {
                        reprocess = this.ProcessStartTagInTable(tag);
                    }
                    break;
                case QCm.d.InRow:
                    // A cell start clears to the row context, pushes the cell, switches to InCell
                    // and calls formattingElements.c(). That call pairs with the t() made when the
                    // cell ends.
                    if (name == YFP.O(-745852927) || name == YFP.O(-745852904))
                    {
                        this.ClearStackToTableRowContext();
                        this.InsertHtmlElement(name, tag.g(), true, false);
                        this.mode = QCm.d.InCell;
                        this.formattingElements.c();
                    }
                    else if (name == YFP.O(-745852695) || name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750) || name == YFP.O(-746427819) || name == YFP.O(-745972003) || name == YFP.O(-746484070))
                    {
                        // Structural names end the row first, when the row name is in table scope,
                        // and then rerun in InTableBody. Otherwise they are ignored.
                        if (!this.HasElementInTableScope(YFP.O(-745852695), YFP.O(-746484367)))
                        {
                            break;
                        }
                        this.ClearStackToTableRowContext();
                        this.openElements.v();
                        this.mode = QCm.d.InTableBody;
                        reprocess = true;
                    }
                    else
                    {
                        reprocess = this.ProcessStartTagInTable(tag);
                    }
                    break;
                case QCm.d.InCell:
                    // Structural names inside a cell end it only when a cell is in table scope.
                    // Implied end tags run, PopUntilCell reaches the cell, formattingElements.t()
                    // pairs with the c() from the cell start, and the tag reruns in InRow.
                    if (name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750) || name == YFP.O(-745852904) || name == YFP.O(-745852927) || name == YFP.O(-745852695) || name == YFP.O(-746427819) || name == YFP.O(-745972003) || name == YFP.O(-746484070))
                    {
                        if (!this.HasCellInTableScope())
                        {
                            break;
                        }
                        this.GenerateImpliedEndTags();
                        this.PopUntilCell();
                        this.formattingElements.t();
                        this.mode = QCm.d.InRow;
                        reprocess = true;
                        break;
                    }
                    reprocess = this.ProcessStartTagInBody(tag, false);
                    break;
                case QCm.d.InSelect:
                    reprocess = this.ProcessStartTagInSelect(tag);
                    break;
                case QCm.d.InSelectInTable:
                    // Table-structure names met while a select sits inside a table first close
                    // that select when it is in select scope. ResetInsertionMode then chooses the
                    // mode under which the tag is handled again.
                    if (name == YFP.O(-745852908) || name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750) || name == YFP.O(-745852695) || name == YFP.O(-745852904) || name == YFP.O(-745852927) || name == YFP.O(-746427819))
                    {
                        if (this.HasElementInSelectScope(YFP.O(-745914618), YFP.O(-746484367)))
                        {
                            this.PopUntil(YFP.O(-745914618));
                            this.ResetInsertionMode();
                        }
                        reprocess = true;
                        break;
                    }
                    reprocess = this.ProcessStartTagInSelect(tag);
                    break;
                case QCm.d.AfterBody:
                case QCm.d.AfterAfterBody:
                    // After the body, a root-name tag only merges attributes through the body
                    // rules. Any other tag returns to InBody and is processed there.
                    if (name == YFP.O(-745848072))
                    {
                        reprocess = this.ProcessStartTagInBody(tag, false);
                    }
                    else
                    {
                        this.mode = QCm.d.InBody;
                        reprocess = true;
                    }
                    break;
                // In frameset mode the frameset name is pushed, -746008212 is inserted without
                // push, and -746493097 uses the head rules. Every other start tag is ignored.
                case QCm.d.InFrameset:
                    if (name == YFP.O(-745848072))
                    {
                        reprocess = this.ProcessStartTagInBody(tag, false);
                    }
                    else if (name == YFP.O(-746453386))
                    {
                        this.InsertHtmlElement(name, tag.g(), true, false);
                    }
                    else if (name == YFP.O(-746008212))
                    {
                        this.InsertHtmlElement(name, tag.g(), false, false);
                    }
                    else if (name == YFP.O(-746493097))
                    {
                        reprocess = this.ProcessStartTagInHead(tag, false);
                    }
                    break;
                // After a frameset, only a root-name tag or -746493097 has any effect.
                case QCm.d.AfterFrameset:
                case QCm.d.AfterAfterFrameset:
                    if (name == YFP.O(-745848072))
                    {
                        reprocess = this.ProcessStartTagInBody(tag, false);
                    }
                    else if (name == YFP.O(-746493097))
                    {
                        reprocess = this.ProcessStartTagInHead(tag, false);
                    }
                    break;
                // Start tags are ignored in Text mode.
                case QCm.d.Text:
                    break;
                default:
                    // Reached only for a mode value that no case covers.
                    throw new System.InvalidOperationException(YFP.O(-746493132));
            }
        }
    }

    /// <summary>
    /// Head rules, shared by InHead, AfterHead, the frameset modes, the body rules and the select
    /// rules. foster is passed through, so elements started from the table path can be
    /// foster-parented. Returns true only for a tag that does not belong in the head: v() is
    /// called, mode becomes AfterHead, and the caller must reprocess.
    /// </summary>
    private bool ProcessStartTagInHead(sCm tag, bool foster)
    {
        bool reprocess = false;
        string name = tag.n();
        if (name == YFP.O(-745848072))
        {
            this.MergeAttributesIntoRoot(tag.g());
        }
        else if (name == YFP.O(-746003643) || name == YFP.O(-745916319) || name == YFP.O(-745915536) || name == YFP.O(-746493088) || name == YFP.O(-746493114) || name == YFP.O(-746493142))
        {
            // Six names are inserted without push and leave the mode unchanged.
            this.InsertHtmlElement(name, tag.g(), false, foster);
        }
        else if (name == YFP.O(-745852867))
        {
            // The -745852867 name is pushed, and EnterRcdata records the mode to return to once
            // its content ends.
            this.InsertHtmlElement(name, tag.g(), true, foster);
            this.EnterRcdata();
        }
        else if (name == YFP.O(-746484699))
        {
            // With scripting on, the element's content goes to EnterRawText. With scripting off,
            // the element is pushed and the tags inside it are parsed under InHeadNoscript.
            if (this.scriptingEnabled)
            {
                this.InsertHtmlElement(name, tag.g(), true, foster);
                this.EnterRawText();
            }
            else
            {
                this.InsertHtmlElement(name, tag.g(), true, foster);
                this.mode = QCm.d.InHeadNoscript;
            }
        }
        else if (name == YFP.O(-746493097) || name == YFP.O(-745915622))
        {
            this.InsertHtmlElement(name, tag.g(), true, foster);
            this.EnterRawText();
        }
        else if (name == YFP.O(-745672131))
        {
            this.InsertHtmlElement(name, tag.g(), true, foster);
            this.EnterScriptData();
        }
        else if (name != YFP.O(-745897631))
        {
            // The -745847930 name stays in the head with raw-text content only when tokenizer.y()
            // holds; otherwise it is treated like any tag that does not belong in the head. A
            // second head-name start tag falls through every branch and is ignored.
            if (tokenizer.y() && name == YFP.O(-745847930))
            {
                this.InsertHtmlElement(name, tag.g(), true, foster);
                this.EnterRawText();
            }
            else
            {
                this.openElements.v();
                this.mode = QCm.d.AfterHead;
                reprocess = true;
            }
        }
        return reprocess;
    }

    /// <summary>
    /// Select rules. A root-name tag still merges attributes and -745672131 uses the head rules.
    /// Tags not handled here are dropped, with false returned.
    /// </summary>
    private bool ProcessStartTagInSelect(sCm tag)
    {
        bool reprocess = false;
        string name = tag.n();
        if (name == YFP.O(-745848072))
        {
            reprocess = this.ProcessStartTagInBody(tag, false);
        }
        else if (name == YFP.O(-745914613))
        {
            // A new option or optgroup first ends an open option and, for optgroup, also an open
            // optgroup, so these never nest as the node B() returns.
            if (this.IsCurrentOption())
            {
                this.openElements.v();
            }
            this.InsertHtmlElement(name, tag.g(), true, false);
        }
        else if (name == YFP.O(-746493171))
        {
            if (this.IsCurrentOption())
            {
                this.openElements.v();
            }
            if (this.IsCurrentOptgroup())
            {
                this.openElements.v();
            }
            this.InsertHtmlElement(name, tag.g(), true, false);
        }
        else if (name == YFP.O(-745914618))
        {
            // A select start tag inside a select ends the current select when it is in select
            // scope and starts no new one.
            if (this.HasElementInSelectScope(name, YFP.O(-746484367)))
            {
                this.PopUntil(YFP.O(-745914618));
                this.ResetInsertionMode();
            }
        }
        else if (name == YFP.O(-745915153) || name == YFP.O(-746493160) || name == YFP.O(-746483737))
        {
            // Three names end the select and are then reprocessed under the mode
            // ResetInsertionMode picks. When no select is in select scope, they are ignored.
            if (this.HasElementInSelectScope(YFP.O(-745914618), YFP.O(-746484367)))
            {
                this.PopUntil(YFP.O(-745914618));
                this.ResetInsertionMode();
                reprocess = true;
            }
        }
        else if (name == YFP.O(-745672131))
        {
            reprocess = this.ProcessStartTagInHead(tag, false);
        }
        return reprocess;
    }

    /// <summary>
    /// Table rules. Returns true when the tag must be handled again under the mode just set. Each
    /// branch that starts table structure first calls ClearStackToTableContext, so the new element
    /// is appended under the table-name or root-name node where IsTableContext stops.
    /// </summary>
    private bool ProcessStartTagInTable(sCm tag)
    {
        bool reprocess = false;
        string name = tag.n();
        if (name == YFP.O(-746427819))
        {
            this.ClearStackToTableContext();
            // The caption gets formattingElements.c() before it is pushed, matched by t() when the
            // caption closes in InCaption.
            this.formattingElements.c();
            this.InsertHtmlElement(name, tag.g(), true, false);
            this.mode = QCm.d.InCaption;
        }
        else if (name == YFP.O(-746484070))
        {
            this.ClearStackToTableContext();
            this.InsertHtmlElement(name, tag.g(), true, false);
            this.mode = QCm.d.InColumnGroup;
        }
        else if (name == YFP.O(-745972003))
        {
            this.ClearStackToTableContext();
            // A column name without a group implies an empty group element and is reprocessed in
            // InColumnGroup.
            this.InsertHtmlElement(YFP.O(-746484070), new OCm(), true, false);
            this.mode = QCm.d.InColumnGroup;
            reprocess = true;
        }
        else if (name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750))
        {
            this.ClearStackToTableContext();
            this.InsertHtmlElement(name, tag.g(), true, false);
            this.mode = QCm.d.InTableBody;
        }
        else if (name == YFP.O(-745852904) || name == YFP.O(-745852927) || name == YFP.O(-745852695))
        {
            this.ClearStackToTableContext();
            // Row and cell names imply an empty -746483725 section and are reprocessed in
            // InTableBody, which then implies a row for a cell name.
            this.InsertHtmlElement(YFP.O(-746483725), new OCm(), true, false);
            this.mode = QCm.d.InTableBody;
            reprocess = true;
        }
        else if (name == YFP.O(-745852908))
        {
            // A nested table start tag ends the current table when one is in table scope and is
            // then reprocessed, so the new table starts after it. Otherwise it is ignored.
            if (this.HasElementInTableScope(YFP.O(-745852908), YFP.O(-746484367)))
            {
                this.PopUntil(YFP.O(-745852908));
                this.ResetInsertionMode();
                reprocess = true;
            }
        }
        else if (name == YFP.O(-745915622))
        {
            this.InsertHtmlElement(name, tag.g(), true, false);
            this.EnterRawText();
        }
        else if (name == YFP.O(-745672131))
        {
            this.InsertHtmlElement(name, tag.g(), true, false);
            this.EnterScriptData();
        }
        else if (name == YFP.O(-745915153))
        {
            // The -745915153 name stays directly in the table, without fostering or push, only
            // when its -745881819 attribute equals -745916085 ignoring case. A missing attribute
            // is compared as string.Empty, and any other value sends the tag through the body
            // rules with fostering.
            if (!string.Equals(tag.g().B(YFP.O(-745881819), string.Empty), YFP.O(-745916085), System.StringComparison.OrdinalIgnoreCase))
            {
                reprocess = this.ProcessStartTagInBody(tag, true);
            }
            else
            {
                this.InsertHtmlElement(name, tag.g(), false, false);
            }
        }
        else if (name == YFP.O(-746484130))
        {
            // Inside a table a form is inserted without push, so it gets no children, but
            // formElement still records it and blocks later forms.
            if (this.formElement == null)
            {
                this.formElement = this.InsertHtmlElement(name, tag.g(), false, false);
            }
        }
        else
        {
            // Every other tag follows the body rules with foster true. InsertElement then
            // foster-parents new elements whenever the node B() returns is a foster target.
            reprocess = this.ProcessStartTagInBody(tag, true);
        }
        return reprocess;
    }

    /// <summary>
    /// Body rules, also reached from other modes, where foster tells InsertElement to
    /// foster-parent. Returns true only for branches that changed state and need the same tag run
    /// again: a nested -746493791, or whatever the head rules report.
    /// </summary>
    private bool ProcessStartTagInBody(sCm tag, bool foster)
    {
        bool reprocess = false;
        string name = tag.n();
        // A name that StripPrefix shortens marks a prefixed element. It is inserted under its full
        // name in the -745670536 namespace and pushed unless tag.m(), and no other branch is
        // tried.
        if (this.StripPrefix(name) != name)
        {
            this.ReconstructFormattingElements(foster);
            this.InsertElement(name, YFP.O(-745670536), tag.g(), !tag.m(), foster);
            return false;
        }
        if (name == YFP.O(-745848072))
        {
            this.MergeAttributesIntoRoot(tag.g());
        }
        else if (name == YFP.O(-746003643) || name == YFP.O(-745916319) || name == YFP.O(-745915536) || name == YFP.O(-746493088) || name == YFP.O(-746493097) || name == YFP.O(-746493114) || name == YFP.O(-746493142) || name == YFP.O(-745672131) || name == YFP.O(-745915622) || name == YFP.O(-745852867))
        {
            reprocess = this.ProcessStartTagInHead(tag, foster);
        }
        else if (name == YFP.O(-745852895))
        {
            // A body start tag only merges attributes, and only when openElements[1] is a
            // body-name node in the default namespace. It also clears framesetOk.
            if (this.IsElementAt(YFP.O(-745852895), YFP.O(-746484367), 1))
            {
                this.framesetOk = false;
                this.MergeAttributes(tag.g(), 1);
            }
        }
        else if (name == YFP.O(-746453386))
        {
            // A frameset replaces the body only while framesetOk is true and openElements[1] is
            // the body. The body is taken out of its b() node's S() list, openElements.b(1) is
            // called, and the frameset is inserted and pushed.
            if (this.IsElementAt(YFP.O(-745852895), YFP.O(-746484367), 1) && this.framesetOk)
            {
                VCm body = this.GetOpenElement(1);
                if (body.b() != null)
                {
                    body.b().S().n(body);
                }
                this.openElements.b(1);
                this.InsertHtmlElement(name, tag.g(), true, foster);
                this.mode = QCm.d.InFrameset;
            }
        }
        else if (name == "p" || name == YFP.O(-746428031) || name == YFP.O(-746484682) || name == YFP.O(-746484006) || name == YFP.O(-746484024) || name == YFP.O(-746493718) || name == YFP.O(-745835957) || name == YFP.O(-746484211) || name == YFP.O(-746484159) || name == YFP.O(-745852419) || name == YFP.O(-746493764) || name == YFP.O(-745691096) || name == YFP.O(-746427842) || name == YFP.O(-745691077) || name == YFP.O(-746484034) || name == YFP.O(-746487666) || name == YFP.O(-746484115) || name == YFP.O(-745827814) || name == YFP.O(-745852462) || name == YFP.O(-746484208) || name == YFP.O(-746484109) || name == YFP.O(-746427828) || name == YFP.O(-746427813))
        {
            // These block names first end an open paragraph in button scope and are then pushed.
            // They trigger no reconstruction of formatting elements.
            this.CloseParagraphInButtonScope();
            this.InsertHtmlElement(name, tag.g(), true, foster);
        }
        else if (name == YFP.O(-746487632) || name == YFP.O(-746487623) || name == YFP.O(-746487646) || name == YFP.O(-746487637) || name == YFP.O(-746487652) || name == YFP.O(-746487675))
        {
            this.CloseParagraphInButtonScope();
            // If the node B() returns is already a heading, v() is called before the new heading
            // is inserted.
            if (this.IsCurrentHeading())
            {
                this.openElements.v();
            }
            this.InsertHtmlElement(name, tag.g(), true, foster);
        }
        else if (name == YFP.O(-746427498) || name == YFP.O(-745915943))
        {
            this.CloseParagraphInButtonScope();
            this.InsertHtmlElement(name, tag.g(), true, foster);
            // These two names set ignoreLineFeed, so the next character token goes through
            // text.c() first.
            this.ignoreLineFeed = true;
            this.framesetOk = false;
        }
        else if (name == YFP.O(-746484130))
        {
            if (this.formElement == null)
            {
                this.CloseParagraphInButtonScope();
                this.formElement = this.InsertHtmlElement(name, tag.g(), true, foster);
            }
        }
        else if (name == YFP.O(-746427851))
        {
            this.framesetOk = false;
            // framesetOk is cleared before anything else. CloseListItem then looks for an open
            // list item to end, stopping at special nodes other than the three exempt names.
            this.CloseListItem(YFP.O(-746427851), YFP.O(-746484367));
            this.CloseParagraphInButtonScope();
            this.InsertHtmlElement(name, tag.g(), true, foster);
        }
        else if (name == YFP.O(-745898232) || name == YFP.O(-746484124))
        {
            this.framesetOk = false;
            this.CloseDefinitionItem();
            this.CloseParagraphInButtonScope();
            this.InsertHtmlElement(name, tag.g(), true, foster);
        }
        else if (name == YFP.O(-746427506))
        {
            this.CloseParagraphInButtonScope();
            this.InsertHtmlElement(name, tag.g(), true, foster);
            // tokenizer.T() is called only after the element has been inserted and pushed.
            tokenizer.T();
        }
        else if (name == YFP.O(-746493791))
        {
            // A second -746493791 while one is in scope ends the first, through implied end tags
            // and PopUntil, and reprocesses. On the rerun the else branch inserts the new one,
            // unless another is still in scope further down.
            if (this.HasElementInScope(YFP.O(-746493791), YFP.O(-746484367)))
            {
                this.GenerateImpliedEndTags();
                this.PopUntil(YFP.O(-746493791));
                reprocess = true;
            }
            else
            {
                this.ReconstructFormattingElements(foster);
                this.InsertHtmlElement(name, tag.g(), true, foster);
                this.framesetOk = false;
            }
        }
        else if (name == "a")
        {
            // If formattingElements still has a -745837186 entry, the adoption agency runs for it
            // first. Then B() and n() remove that entry from both lists in case the agency left
            // it. The new element is added with n() after reconstruction.
            VCm activeAnchor = this.formattingElements.u(YFP.O(-745837186));
            if (activeAnchor != null)
            {
                this.RunAdoptionAgency(YFP.O(-745837186));
                this.formattingElements.B(activeAnchor);
                this.openElements.n(activeAnchor);
            }
            this.ReconstructFormattingElements(foster);
            VCm anchor = this.InsertHtmlElement(name, tag.g(), true, foster);
            this.formattingElements.n(anchor);
        }
        else if (name == "b" || name == "i" || name == "s" || name == "u" || name == YFP.O(-745980615) || name == YFP.O(-745852918) || name == YFP.O(-746340175) || name == YFP.O(-746426000) || name == YFP.O(-746003640) || name == YFP.O(-746487612) || name == YFP.O(-745846773) || name == YFP.O(-746397682))
        {
            // Reconstruction runs before insertion, so the new formatting element is appended
            // after any formatting elements reopened from the list.
            this.ReconstructFormattingElements(foster);
            VCm element = this.InsertHtmlElement(name, tag.g(), true, foster);
            this.formattingElements.n(element);
        }
        else if (name == YFP.O(-746493700))
        {
            this.ReconstructFormattingElements(foster);
            // A -746493700 start tag with one already in scope first runs the adoption agency for
            // it and reconstructs again before inserting the new one.
            if (this.HasElementInScope(YFP.O(-746493700), YFP.O(-746484367)))
            {
                this.RunAdoptionAgency(YFP.O(-746493700));
                this.ReconstructFormattingElements(foster);
            }
            VCm element = this.InsertHtmlElement(name, tag.g(), true, foster);
            this.formattingElements.n(element);
        }
        else if (name == YFP.O(-745675292) || name == YFP.O(-746484062) || name == YFP.O(-745916292))
        {
            this.ReconstructFormattingElements(foster);
            this.InsertHtmlElement(name, tag.g(), true, foster);
            // After these three names are pushed, formattingElements.c() is called, the same call
            // made when a caption or cell opens. Their end tags later call t().
            this.formattingElements.c();
            this.framesetOk = false;
        }
        else if (name == YFP.O(-745852908))
        {
            // In Quirks mode a table start tag leaves an open paragraph alone. In the other two
            // modes it ends it first.
            if (this.quirksMode != KCm.Quirks)
            {
                this.CloseParagraphInButtonScope();
            }
            this.InsertHtmlElement(name, tag.g(), true, foster);
            this.framesetOk = false;
            this.mode = QCm.d.InTable;
        }
        else if (name == YFP.O(-746351214) || name == YFP.O(-746493160) || name == YFP.O(-745953487) || name == YFP.O(-745914559) || name == YFP.O(-746493809) || name == YFP.O(-746002592))
        {
            this.ReconstructFormattingElements(foster);
            // Six names are inserted without push, and framesetOk is cleared.
            this.InsertHtmlElement(name, tag.g(), false, foster);
            this.framesetOk = false;
        }
        else if (name == YFP.O(-745956258))
        {
            this.ReconstructFormattingElements(foster);
            // A -745956258 tag is inserted under the -745914559 name instead of its own.
            this.InsertHtmlElement(YFP.O(-745914559), tag.g(), false, foster);
            this.framesetOk = false;
        }
        else if (name == YFP.O(-745915153))
        {
            this.ReconstructFormattingElements(foster);
            this.InsertHtmlElement(name, tag.g(), false, foster);
            mCm typeAttribute = tag.g()[YFP.O(-745881819)];
            // framesetOk is cleared unless the -745881819 attribute is present and its n() equals
            // -745916085 ignoring case. A missing attribute also clears it.
            if (typeAttribute == null || !string.Equals(typeAttribute.n(), YFP.O(-745916085), System.StringComparison.OrdinalIgnoreCase))
            {
                this.framesetOk = false;
            }
        }
        else if (name == YFP.O(-746493802) || name == YFP.O(-745977647) || name == YFP.O(-746493797))
        {
            // Three names are inserted without push and leave framesetOk and the formatting list
            // untouched.
            this.InsertHtmlElement(name, tag.g(), false, foster);
        }
        else if (name == YFP.O(-745880596))
        {
            this.CloseParagraphInButtonScope();
            this.InsertHtmlElement(name, tag.g(), false, foster);
            this.framesetOk = false;
        }
        else if (name == YFP.O(-746493736))
        {
            // A -746493736 start tag expands into several elements, but only when no form is
            // recorded. In order: a form keeping only the -746341978 attribute, a -745880596
            // element, a pushed -746381432 element holding prompt text, a -745915153 element with
            // the remaining attributes plus a fixed pair, CloseElement for -746381432, a second
            // -745880596, implied end tags, and finally the form passed to openElements.n with the
            // pointer cleared.
            if (this.formElement == null)
            {
                this.CloseParagraphInButtonScope();
                OCm formAttributes = new OCm();
                mCm action = tag.g()[YFP.O(-746341978)];
                if (action != null)
                {
                    formAttributes.t(action);
                }
                // Only the form uses the caller's foster value. The elements created after it pass
                // false.
                this.formElement = this.InsertHtmlElement(YFP.O(-746484130), formAttributes, true, foster);
                this.InsertHtmlElement(YFP.O(-745880596), new OCm(), false, false);
                this.ReconstructFormattingElements(false);
                this.InsertHtmlElement(YFP.O(-746381432), new OCm(), true, false);
                mCm prompt = tag.g()[YFP.O(-746493853)];
                // A prompt attribute that MN.t rejects yields no text at all. The -746493872
                // default text is inserted only when the attribute is absent.
                if (prompt != null)
                {
                    if (MN.t(prompt.n()))
                    {
                        this.InsertText(prompt.n());
                    }
                }
                else
                {
                    this.InsertText(YFP.O(-746493872));
                }
                OCm inputAttributes = new OCm();
                foreach (mCm attribute in tag.g())
                {
                    // Three attribute keys, matched by t(), are filtered out. Every other
                    // attribute is copied, and the fixed -745893540 pair is added last.
                    if (attribute.t() != YFP.O(-745893540) && attribute.t() != YFP.O(-746341978) && attribute.t() != YFP.O(-746493853))
                    {
                        inputAttributes.t(attribute);
                    }
                }
                inputAttributes.t(new mCm(YFP.O(-745893540), YFP.O(-746493736)));
                this.InsertHtmlElement(YFP.O(-745915153), inputAttributes, false, false);
                this.CloseElement(YFP.O(-746381432));
                this.InsertHtmlElement(YFP.O(-745880596), new OCm(), false, false);
                this.GenerateImpliedEndTags();
                // Clearing formElement after openElements.n means a later start tag of this name
                // or of the form name is accepted again.
                this.openElements.n(this.formElement);
                this.formElement = null;
                this.framesetOk = false;
            }
        }
        else if (name == YFP.O(-746483737))
        {
            // The element is pushed, ignoreLineFeed is set, and EnterRcdata saves the mode and
            // calls tokenizer.M().
            this.InsertHtmlElement(name, tag.g(), true, foster);
            this.ignoreLineFeed = true;
            this.framesetOk = false;
            this.EnterRcdata();
        }
        else if (name == YFP.O(-746427516))
        {
            // Ends an open paragraph and reconstructs formatting elements before the element is
            // pushed with raw-text content. framesetOk is cleared.
            this.CloseParagraphInButtonScope();
            this.ReconstructFormattingElements(foster);
            this.framesetOk = false;
            this.InsertHtmlElement(name, tag.g(), true, foster);
            this.EnterRawText();
        }
        else if (name == YFP.O(-746484170))
        {
            // Raw-text content without closing a paragraph or reconstructing; framesetOk is
            // cleared.
            this.framesetOk = false;
            this.InsertHtmlElement(name, tag.g(), true, foster);
            this.EnterRawText();
        }
        else if (name == YFP.O(-746493746))
        {
            // Raw-text content with no other change of state.
            this.InsertHtmlElement(name, tag.g(), true, foster);
            this.EnterRawText();
        }
        else if (name == YFP.O(-746484699))
        {
            // With scripting on, the content is raw text. With scripting off, formatting elements
            // are reconstructed and the element is an ordinary pushed container.
            if (this.scriptingEnabled)
            {
                this.InsertHtmlElement(name, tag.g(), true, foster);
                this.EnterRawText();
            }
            else
            {
                this.ReconstructFormattingElements(foster);
                this.InsertHtmlElement(name, tag.g(), true, foster);
            }
        }
        else if (name == YFP.O(-745914618))
        {
            this.ReconstructFormattingElements(foster);
            this.InsertHtmlElement(name, tag.g(), true, foster);
            this.framesetOk = false;
            // The select mode depends on where the select starts. Any of the five table modes
            // leads to InSelectInTable, where later table-structure tags can end the select. Any
            // other mode leads to InSelect.
            switch (this.mode)
            {
                case QCm.d.InTable:
                case QCm.d.InCaption:
                case QCm.d.InTableBody:
                case QCm.d.InRow:
                case QCm.d.InCell:
                    this.mode = QCm.d.InSelectInTable;
                    break;
                default:
                    this.mode = QCm.d.InSelect;
                    break;
            }
        }
        else if (name == YFP.O(-745914613) || name == YFP.O(-746493171))
        {
            // If an option is the node B() returns, ProcessAnyOtherEndTag ends it before the new
            // option or optgroup opens.
            if (this.IsCurrentOption())
            {
                this.ProcessAnyOtherEndTag(YFP.O(-745914613));
            }
            this.ReconstructFormattingElements(foster);
            this.InsertHtmlElement(name, tag.g(), true, foster);
        }
        else if (name == YFP.O(-746493839) || name == YFP.O(-746493830))
        {
            // When -746493910 is in scope, implied end tags run first. Both of these names are in
            // GenerateImpliedEndTagsExcept's list, so an open one is ended before the next is
            // inserted.
            if (this.HasElementInScope(YFP.O(-746493910), YFP.O(-746484367)))
            {
                this.GenerateImpliedEndTags();
            }
            this.InsertHtmlElement(name, tag.g(), true, foster);
        }
        else if (name == YFP.O(-746493721))
        {
            this.ReconstructFormattingElements(foster);
            // Attributes are adjusted in place in tag.g() before the element is created, so the
            // inserted node carries the adjusted keys. The element goes into the -746496952
            // namespace and is pushed unless tag.m().
            AdjustMathMlAttributes(tag.g());
            this.InsertElement(name, YFP.O(-746496952), tag.g(), !tag.m(), foster);
        }
        else if (name == YFP.O(-745849484))
        {
            this.ReconstructFormattingElements(foster);
            // Same pattern for the -745955171 namespace with AdjustSvgAttributes. Here the tag
            // name itself is not passed through AdjustSvgTagName.
            AdjustSvgAttributes(tag.g());
            this.InsertElement(name, YFP.O(-745955171), tag.g(), !tag.m(), foster);
        }
        else if (name != YFP.O(-745897631) && name != YFP.O(-746484070) && name != YFP.O(-746427819) && name != YFP.O(-746008212) && name != YFP.O(-746483725) && name != YFP.O(-746483754) && name != YFP.O(-746483750) && name != YFP.O(-745972003) && name != YFP.O(-745852904) && name != YFP.O(-745852695) && name != YFP.O(-745852927))
        {
            // Catch-all for the remaining names. The eleven excluded head and table-structure
            // names are ignored in body context. Every other name is pushed, except a -746493923
            // tag carrying tag.m() while honorSelfClosing is set, which is inserted without push.
            this.ReconstructFormattingElements(foster);
            bool selfClosing = this.honorSelfClosing && tag.m() && name == YFP.O(-746493923);
            this.InsertHtmlElement(name, tag.g(), !selfClosing, foster);
        }
        return reprocess;
    }

    /// <summary>
    /// Handles a start tag under foreign rules. A breakout tag calls v() once, then
    /// PopUntilHtmlOrIntegrationPoint continues until a default-namespace node or an integration
    /// point. True is returned so that Parse dispatches the tag again against the new stack. Any
    /// other tag joins the namespace of the node B() returns.
    /// </summary>
    private bool ProcessForeignStartTag(sCm tag)
    {
        string name = tag.n();
        // The -745852918 name breaks out only when HasFontBreakoutAttribute finds one of its three
        // keys. Without them it stays foreign.
        bool breakout = name == "b" || name == "i" || name == "p" || name == "s" || name == "u"
            || name == YFP.O(-746487612) || name == YFP.O(-745852462) || name == YFP.O(-745914559) || name == YFP.O(-745915943) || name == YFP.O(-746382115) || name == YFP.O(-746487602) || name == YFP.O(-745995293)
            || name == YFP.O(-745852895) || name == YFP.O(-745980615) || name == YFP.O(-745897631) || name == YFP.O(-746428031) || name == YFP.O(-745915536) || name == YFP.O(-746493700) || name == YFP.O(-746493910) || name == YFP.O(-745914563)
            || name == YFP.O(-746002592) || name == YFP.O(-745880596) || name == YFP.O(-745898232) || name == YFP.O(-746484109) || name == YFP.O(-746427828) || name == YFP.O(-746427813) || name == YFP.O(-746484124) || name == YFP.O(-745846773) || name == YFP.O(-746397682)
            || name == YFP.O(-746487632) || name == YFP.O(-746487623) || name == YFP.O(-746487646) || name == YFP.O(-746487637) || name == YFP.O(-746487652) || name == YFP.O(-746487675) || name == YFP.O(-746427851)
            || name == YFP.O(-745852419) || name == YFP.O(-746426000) || name == YFP.O(-746340175) || name == YFP.O(-745953487) || name == YFP.O(-746003640) || name == YFP.O(-745852908)
            || name == YFP.O(-746487666) || name == YFP.O(-746427498)
            || (name == YFP.O(-745852918) && HasFontBreakoutAttribute(tag.g()));
        if (breakout)
        {
            this.openElements.v();
            this.PopUntilHtmlOrIntegrationPoint();
            return true;
        }
        // The namespace is inherited from the node B() returns, so nested tags stay in whatever
        // namespace the foreign subtree started in.
        string ns = this.openElements.B().x();
        if (ns == YFP.O(-746496952))
        {
            AdjustMathMlAttributes(tag.g());
        }
        string elementName;
        if (ns == YFP.O(-745955171))
        {
            // Only the -745955171 namespace maps tag names through AdjustSvgTagName. Other
            // namespaces keep the name as tokenized.
            elementName = AdjustSvgTagName(name);
            AdjustSvgAttributes(tag.g());
        }
        else
        {
            elementName = name;
        }
        // Foreign elements are never fostered and are pushed unless tag.m().
        this.InsertElement(elementName, ns, tag.g(), !tag.m(), false);
        return false;
    }

    /// <summary>
    /// Dispatches an end tag by mode with the same reprocess loop as ProcessStartTag. The early
    /// modes create implied root, head and body nodes only for the head, body, root and -746002592
    /// names; other end tags there are ignored.
    /// </summary>
    private void ProcessEndTag(sCm tag)
    {
        string name = tag.n();
        bool reprocess = true;
        while (reprocess)
        {
            reprocess = false;
            switch (this.mode)
            {
                case QCm.d.Initial:
                    // An end tag before any doctype also forces Quirks.
                    this.quirksMode = KCm.Quirks;
                    this.mode = QCm.d.BeforeHtml;
                    reprocess = true;
                    break;
                case QCm.d.BeforeHtml:
                    if (name == YFP.O(-745897631) || name == YFP.O(-745852895) || name == YFP.O(-745848072) || name == YFP.O(-746002592))
                    {
                        this.htmlElement = this.CreateElement(YFP.O(-745848072), YFP.O(-746484367), new OCm(), true);
                        this.mode = QCm.d.BeforeHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.BeforeHead:
                    if (name == YFP.O(-745897631) || name == YFP.O(-745852895) || name == YFP.O(-745848072) || name == YFP.O(-746002592))
                    {
                        this.headElement = this.InsertHtmlElement(YFP.O(-745897631), new OCm(), true, false);
                        this.mode = QCm.d.InHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InHead:
                    if (name == YFP.O(-745897631))
                    {
                        // The head end tag calls v(), moves to AfterHead and is consumed. The
                        // body, root and -746002592 names end the head the same way but are
                        // reprocessed.
                        this.openElements.v();
                        this.mode = QCm.d.AfterHead;
                    }
                    else if (name == YFP.O(-745852895) || name == YFP.O(-745848072) || name == YFP.O(-746002592))
                    {
                        this.openElements.v();
                        this.mode = QCm.d.AfterHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InHeadNoscript:
                    if (name == YFP.O(-746484699))
                    {
                        // The -746484699 end tag returns to InHead. -746002592 does the same and
                        // is reprocessed there; other end tags are ignored.
                        this.openElements.v();
                        this.mode = QCm.d.InHead;
                    }
                    else if (name == YFP.O(-746002592))
                    {
                        this.openElements.v();
                        this.mode = QCm.d.InHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.AfterHead:
                    if (name == YFP.O(-745852895) || name == YFP.O(-745848072) || name == YFP.O(-746002592))
                    {
                        // In AfterHead only three names imply a body and rerun in InBody. Others,
                        // including a second head end tag, are ignored.
                        this.InsertHtmlElement(YFP.O(-745852895), new OCm(), true, false);
                        this.mode = QCm.d.InBody;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InBody:
                    reprocess = this.ProcessEndTagInBody(tag, false);
                    break;
                case QCm.d.Text:
                    // Any end tag ends Text mode, whatever its name: v() is called and
                    // originalMode is restored.
                    this.openElements.v();
                    this.mode = this.originalMode;
                    break;
                case QCm.d.InTable:
                    reprocess = this.ProcessEndTagInTable(tag);
                    break;
                case QCm.d.InTableText:
                    // Buffered table text is flushed first, then the end tag reruns under
                    // originalMode.
                    this.FlushTableText();
                    reprocess = true;
                    break;
                case QCm.d.InCaption:
                    // The caption end tag takes the same steps as the start-tag case but is
                    // consumed. A table end tag closes the caption and is reprocessed in InTable.
                    // The listed structural names are ignored, and every other end tag uses the
                    // body rules.
                    if (name == YFP.O(-746427819))
                    {
                        if (!this.HasElementInTableScope(name, YFP.O(-746484367)))
                        {
                            break;
                        }
                        this.GenerateImpliedEndTags();
                        this.PopUntil(YFP.O(-746427819));
                        this.formattingElements.t();
                        this.mode = QCm.d.InTable;
                    }
                    else if (name == YFP.O(-745852908))
                    {
                        if (!this.HasElementInTableScope(name, YFP.O(-746484367)))
                        {
                            break;
                        }
                        this.GenerateImpliedEndTags();
                        this.PopUntil(YFP.O(-746427819));
                        this.formattingElements.t();
                        this.mode = QCm.d.InTable;
                        reprocess = true;
                    }
                    else if (name != YFP.O(-746483725) && name != YFP.O(-746483754) && name != YFP.O(-746483750) && name != YFP.O(-745852895) && name != YFP.O(-745848072) && name != YFP.O(-745852904) && name != YFP.O(-745852927) && name != YFP.O(-745852695) && name != YFP.O(-745972003) && name != YFP.O(-746484070))
                    {
                        reprocess = this.ProcessEndTagInBody(tag, false);
                    }
                    break;
                case QCm.d.InColumnGroup:
                    // The column-group end tag is ignored while only the root remains; otherwise
                    // v() is called and the mode goes back to InTable. The column end tag is
                    // always ignored. Any other end tag ends the group and is reprocessed.
                    if (name == YFP.O(-746484070))
                    {
                        if (this.IsCurrentRootHtml())
                        {
                            break;
                        }
                        this.openElements.v();
                        this.mode = QCm.d.InTable;
                    }
                    else if (name != YFP.O(-745972003))
                    {
                        if (!this.IsCurrentRootHtml())
                        {
                            this.openElements.v();
                            this.mode = QCm.d.InTable;
                            reprocess = true;
                        }
                    }
                    break;
                case QCm.d.InTableBody:
                    // A section end tag needs its exact name in table scope. The stack is then
                    // cleared to a section context before v(), so everything still open inside the
                    // section is cleared along with it.
                    if (name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750))
                    {
                        if (!this.HasElementInTableScope(name, YFP.O(-746484367)))
                        {
                            break;
                        }
                        this.ClearStackToTableBodyContext();
                        this.openElements.v();
                        this.mode = QCm.d.InTable;
                    }
                    else if (name == YFP.O(-745852908))
                    {
                        // A table end tag inside a section needs any section in table scope. The
                        // section is ended and the tag reprocessed in InTable.
                        if (!this.HasTableBodyInTableScope())
                        {
                            break;
                        }
                        this.ClearStackToTableBodyContext();
                        this.openElements.v();
                        this.mode = QCm.d.InTable;
                        reprocess = true;
                    }
                    else if (name != YFP.O(-745852895) && name != YFP.O(-745848072) && name != YFP.O(-745852904) && name != YFP.O(-745852927) && name != YFP.O(-745852695) && name != YFP.O(-746427819) && name != YFP.O(-745972003) && name != YFP.O(-746484070))
                    {
                        reprocess = this.ProcessEndTagInTable(tag);
                    }
                    break;
                case QCm.d.InRow:
                    // A row end tag needs the row name in table scope. The stack is cleared to the
                    // row context, v() is called and the mode becomes InTableBody.
                    if (name == YFP.O(-745852695))
                    {
                        if (!this.HasElementInTableScope(name, YFP.O(-746484367)))
                        {
                            break;
                        }
                        this.ClearStackToTableRowContext();
                        this.openElements.v();
                        this.mode = QCm.d.InTableBody;
                    }
                    else if (name == YFP.O(-745852908))
                    {
                        // A table end tag inside a row ends the row and reprocesses, so
                        // InTableBody and then InTable each handle it in turn.
                        if (!this.HasElementInTableScope(YFP.O(-745852695), YFP.O(-746484367)))
                        {
                            break;
                        }
                        this.ClearStackToTableRowContext();
                        this.openElements.v();
                        this.mode = QCm.d.InTableBody;
                        reprocess = true;
                    }
                    else if (name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750))
                    {
                        // A section end tag inside a row is ignored unless that section is in
                        // table scope. When the row is also in scope it is ended first, and the
                        // tag reruns in InTableBody.
                        if (!this.HasElementInTableScope(name, YFP.O(-746484367)))
                        {
                            break;
                        }
                        if (this.HasElementInTableScope(YFP.O(-745852695), YFP.O(-746484367)))
                        {
                            this.ClearStackToTableRowContext();
                            this.openElements.v();
                            this.mode = QCm.d.InTableBody;
                        }
                        reprocess = true;
                    }
                    else if (name != YFP.O(-745852904) && name != YFP.O(-745852927) && name != YFP.O(-745852895) && name != YFP.O(-745848072) && name != YFP.O(-746427819) && name != YFP.O(-745972003) && name != YFP.O(-746484070))
                    {
                        reprocess = this.ProcessEndTagInTable(tag);
                    }
                    break;
                case QCm.d.InCell:
                    // A cell end tag needs its exact cell name in table scope. Then implied end
                    // tags run, PopUntilCell removes the cell, formattingElements.t() is called,
                    // and the mode returns to InRow.
                    if (name == YFP.O(-745852904) || name == YFP.O(-745852927))
                    {
                        if (!this.HasElementInTableScope(name, YFP.O(-746484367)))
                        {
                            break;
                        }
                        this.GenerateImpliedEndTags();
                        this.PopUntilCell();
                        this.formattingElements.t();
                        this.mode = QCm.d.InRow;
                    }
                    else if (name == YFP.O(-745852695) || name == YFP.O(-745852908) || name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750))
                    {
                        // Structural end tags inside a cell end the cell and are reprocessed in
                        // InRow, but only when their own name is in table scope.
                        if (!this.HasElementInTableScope(name, YFP.O(-746484367)))
                        {
                            break;
                        }
                        this.GenerateImpliedEndTags();
                        this.PopUntilCell();
                        this.formattingElements.t();
                        this.mode = QCm.d.InRow;
                        reprocess = true;
                    }
                    else if (name != YFP.O(-745852895) && name != YFP.O(-745848072) && name != YFP.O(-746427819) && name != YFP.O(-745972003) && name != YFP.O(-746484070))
                    {
                        reprocess = this.ProcessEndTagInBody(tag, false);
                    }
                    break;
                case QCm.d.InSelect:
                    // Select end tags never reprocess.
                    this.ProcessEndTagInSelect(tag);
                    break;
                case QCm.d.InSelectInTable:
                    // Table-structure end tags inside a select-in-table are ignored unless their
                    // own name is in table scope. If it is, the select is ended when it is in
                    // select scope, and the tag is handled again under the reset mode.
                    if (name == YFP.O(-745852908) || name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750) || name == YFP.O(-745852695) || name == YFP.O(-745852904) || name == YFP.O(-745852927) || name == YFP.O(-746427819))
                    {
                        if (!this.HasElementInTableScope(name, YFP.O(-746484367)))
                        {
                            break;
                        }
                        if (this.HasElementInSelectScope(YFP.O(-745914618), YFP.O(-746484367)))
                        {
                            this.PopUntil(YFP.O(-745914618));
                            this.ResetInsertionMode();
                        }
                        reprocess = true;
                        break;
                    }
                    this.ProcessEndTagInSelect(tag);
                    break;
                case QCm.d.AfterBody:
                    // After the body, the root end tag moves to AfterAfterBody. Any other end tag
                    // reopens InBody and is reprocessed.
                    if (name == YFP.O(-745848072))
                    {
                        this.mode = QCm.d.AfterAfterBody;
                    }
                    else
                    {
                        this.mode = QCm.d.InBody;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InFrameset:
                    // A frameset end tag is ignored while only the root remains. After v(), the
                    // mode stays InFrameset while a frameset is still the node B() returns, so
                    // nested framesets each need their own end tag.
                    if (name == YFP.O(-746453386) && !this.IsCurrentRootHtml())
                    {
                        this.openElements.v();
                        if (!this.IsCurrentFrameset())
                        {
                            this.mode = QCm.d.AfterFrameset;
                        }
                    }
                    break;
                case QCm.d.AfterFrameset:
                    // After a frameset, only the root end tag changes anything.
                    if (name == YFP.O(-745848072))
                    {
                        this.mode = QCm.d.AfterAfterFrameset;
                    }
                    break;
                case QCm.d.AfterAfterBody:
                    // Any end tag after the whole document reopens InBody and is reprocessed.
                    this.mode = QCm.d.InBody;
                    reprocess = true;
                    break;
                case QCm.d.AfterAfterFrameset:
                    break;
                default:
                    throw new System.InvalidOperationException(YFP.O(-746493132));
            }
        }
    }

    /// <summary>
    /// End tags in the select modes. Names other than the three handled here are ignored.
    /// </summary>
    private void ProcessEndTagInSelect(sCm tag)
    {
        string name = tag.n();
        if (name == YFP.O(-746493171))
        {
            // An optgroup end tag with an option directly above an optgroup calls v() for the
            // option and then for the optgroup. Otherwise it acts only when an optgroup is the
            // node B() returns.
            if (this.IsCurrentOption() && this.IsPreviousOptgroup())
            {
                this.openElements.v();
            }
            if (this.IsCurrentOptgroup())
            {
                this.openElements.v();
            }
        }
        else if (name == YFP.O(-745914613))
        {
            if (this.IsCurrentOption())
            {
                this.openElements.v();
            }
        }
        else if (name == YFP.O(-745914618))
        {
            // The select end tag ends the select and resets the mode only when a select is in
            // select scope.
            if (this.HasElementInSelectScope(YFP.O(-745914618), YFP.O(-746484367)))
            {
                this.PopUntil(YFP.O(-745914618));
                this.ResetInsertionMode();
            }
        }
    }

    /// <summary>
    /// A table end tag ends the table and resets the mode when a table is in table scope. Eleven
    /// structural names are ignored. Every other end tag goes to the body rules with foster true,
    /// and their result is returned.
    /// </summary>
    private bool ProcessEndTagInTable(sCm tag)
    {
        bool reprocess = false;
        string name = tag.n();
        if (name == YFP.O(-745852908))
        {
            if (this.HasElementInTableScope(name, YFP.O(-746484367)))
            {
                this.PopUntil(YFP.O(-745852908));
                this.ResetInsertionMode();
            }
        }
        else if (name != YFP.O(-746483725) && name != YFP.O(-746483754) && name != YFP.O(-746483750) && name != YFP.O(-745852895) && name != YFP.O(-745848072) && name != YFP.O(-745852904) && name != YFP.O(-745852927) && name != YFP.O(-745852695) && name != YFP.O(-746427819) && name != YFP.O(-745972003) && name != YFP.O(-746484070))
        {
            reprocess = this.ProcessEndTagInBody(tag, true);
        }
        return reprocess;
    }

    /// <summary>
    /// Body end-tag rules. Returns true only for the root end tag after entering AfterBody, and for
    /// an unmatched 'p' end tag; both need the tag run again.
    /// </summary>
    private bool ProcessEndTagInBody(sCm tag, bool foster)
    {
        bool reprocess = false;
        string name = tag.n();
        if (name == YFP.O(-745852895))
        {
            // A body end tag with the body in scope changes only the mode. No stack method is
            // called, so everything open stays on openElements until end of file.
            if (this.HasElementInScope(YFP.O(-745852895), YFP.O(-746484367)))
            {
                this.mode = QCm.d.AfterBody;
            }
        }
        else if (name == YFP.O(-745848072))
        {
            // The root end tag does the same and reprocesses, so AfterBody then moves on to
            // AfterAfterBody.
            if (this.HasElementInScope(YFP.O(-745852895), YFP.O(-746484367)))
            {
                this.mode = QCm.d.AfterBody;
                reprocess = true;
            }
        }
        else if (name == YFP.O(-746428031) || name == YFP.O(-746484006) || name == YFP.O(-746493718) || name == YFP.O(-745835957) || name == YFP.O(-746427498) || name == YFP.O(-746484024) || name == YFP.O(-746484211) || name == YFP.O(-746484034) || name == YFP.O(-746487666) || name == YFP.O(-746484115) || name == YFP.O(-746493764) || name == YFP.O(-745691096) || name == YFP.O(-746427842) || name == YFP.O(-745852419) || name == YFP.O(-745691077) || name == YFP.O(-746484159) || name == YFP.O(-746493791) || name == YFP.O(-745827814) || name == YFP.O(-745852462) || name == YFP.O(-746484208) || name == YFP.O(-745915943) || name == YFP.O(-746484109) || name == YFP.O(-746427828) || name == YFP.O(-746427813) || name == YFP.O(-746484682))
        {
            // Nothing happens for these block names unless the same name is in scope. If it is,
            // implied end tags run and PopUntil goes down to and including the element.
            if (this.HasElementInScope(name, YFP.O(-746484367)))
            {
                this.GenerateImpliedEndTags();
                this.PopUntil(name);
            }
        }
        else if (name == YFP.O(-746484130))
        {
            // formElement is cleared before the scope test, so even a form end tag that does
            // nothing else lets a later form start tag be accepted. When the recorded form is in
            // scope, implied end tags run and openElements.n(form) is called.
            VCm form = this.formElement;
            this.formElement = null;
            if (form != null && this.IsInScope(form))
            {
                this.GenerateImpliedEndTags();
                this.openElements.n(form);
            }
        }
        else if (name == "p")
        {
            // With a 'p' in button scope, the element is ended. Without one, an element with the
            // -745837290 name is inserted and pushed, and the end tag is reprocessed so the lookup
            // runs again.
            if (this.HasElementInButtonScope(name, YFP.O(-746484367)))
            {
                this.GenerateImpliedEndTagsAndPop(name);
            }
            else
            {
                this.InsertHtmlElement(YFP.O(-745837290), new OCm(), true, foster);
                reprocess = true;
            }
        }
        else if (name == YFP.O(-746427851))
        {
            // List-item end tags use list-item scope, which has two extra stopping names.
            if (this.HasElementInListItemScope(name, YFP.O(-746484367)))
            {
                this.GenerateImpliedEndTagsAndPop(name);
            }
        }
        else if (name == YFP.O(-745898232) || name == YFP.O(-746484124))
        {
            if (this.HasElementInScope(name, YFP.O(-746484367)))
            {
                this.GenerateImpliedEndTagsAndPop(name);
            }
        }
        else if (name == YFP.O(-746487632) || name == YFP.O(-746487623) || name == YFP.O(-746487646) || name == YFP.O(-746487637) || name == YFP.O(-746487652) || name == YFP.O(-746487675))
        {
            // Any heading end tag closes the nearest heading in scope, whichever level it is,
            // because both the test and PopUntilHeading accept all six names.
            if (this.HasHeadingInScope())
            {
                this.GenerateImpliedEndTags();
                this.PopUntilHeading();
            }
        }
        else if (name == "a" || name == "b" || name == "i" || name == "s" || name == "u" || name == YFP.O(-745980615) || name == YFP.O(-746493700) || name == YFP.O(-745852918) || name == YFP.O(-746003640) || name == YFP.O(-746340175) || name == YFP.O(-746426000) || name == YFP.O(-746487612) || name == YFP.O(-746397682) || name == YFP.O(-745846773))
        {
            // Formatting end tags all go through the adoption agency, which falls back to
            // CloseElement when the list has no entry for the name.
            this.RunAdoptionAgency(name);
        }
        else if (name == YFP.O(-745675292) || name == YFP.O(-745916292) || name == YFP.O(-746484062))
        {
            // These three names end with formattingElements.t(), the counterpart of the c() made
            // at their start tags.
            if (this.HasElementInScope(name, YFP.O(-746484367)))
            {
                this.GenerateImpliedEndTags();
                this.PopUntil(name);
                this.formattingElements.t();
            }
        }
        else if (name == YFP.O(-746002592))
        {
            // The -746002592 end tag inserts an element of that name without push, as if a start
            // tag had been seen.
            this.ReconstructFormattingElements(foster);
            this.InsertHtmlElement(name, new OCm(), false, foster);
            this.framesetOk = false;
        }
        else
        {
            // Any other end tag ends the nearest open node with that name, unless a special node
            // lies in between.
            this.ProcessAnyOtherEndTag(name);
        }
        return reprocess;
    }

    /// <summary>
    /// End tag under foreign rules. If the lowercased l() of the node B() returns equals the tag
    /// name, v() is called. Otherwise the walk goes down the stack: the first default-namespace
    /// node hands the tag to the mode rules through ProcessEndTag, and a foreign node whose
    /// lowercased name matches is removed with openElements.b(index). Only the node's name is
    /// lowercased. With no match, the tag is dropped.
    /// </summary>
    private void ProcessForeignEndTag(sCm tag)
    {
        if (this.openElements.B().l().ToLowerInvariant() == tag.n())
        {
            this.openElements.v();
            return;
        }
        // Starts at N() - 2 because the top node was compared above. Index 0 is included.
        for (int index = this.openElements.N() - 2; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.x() == YFP.O(-746484367))
            {
                this.ProcessEndTag(tag);
                return;
            }
            if (node.l().ToLowerInvariant() == tag.n())
            {
                this.openElements.b(index);
                return;
            }
        }
    }

    /// <summary>
    /// Character rules per mode. The token text is wrapped once in an ACm, and that same object
    /// survives every reprocess pass, so calls such as t(), g() and n() made under one mode shape
    /// what the next mode sees.
    /// </summary>
    private void ProcessCharacters(LCm token)
    {
        ACm text = new ACm(token.v());
        // ignoreLineFeed applies once: text.c() runs, the flag is cleared, and if u() then holds,
        // the token is finished.
        if (this.ignoreLineFeed)
        {
            text.c();
            this.ignoreLineFeed = false;
            if (text.u())
            {
                return;
            }
        }
        string whitespace;
        bool reprocess = true;
        while (reprocess)
        {
            reprocess = false;
            switch (this.mode)
            {
                // Before a doctype, whatever t() leaves triggers Quirks and BeforeHtml. If u()
                // holds after t(), the token ends here with no node added.
                case QCm.d.Initial:
                    text.t();
                    if (!text.u())
                    {
                        this.quirksMode = KCm.Quirks;
                        this.mode = QCm.d.BeforeHtml;
                        reprocess = true;
                    }
                    break;
                case QCm.d.BeforeHtml:
                    text.t();
                    if (!text.u())
                    {
                        // In BeforeHtml and BeforeHead, text left after t() creates the implied
                        // root or head and is reprocessed. Nothing is inserted in these two modes.
                        this.htmlElement = this.CreateElement(YFP.O(-745848072), YFP.O(-746484367), new OCm(), true);
                        this.mode = QCm.d.BeforeHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.BeforeHead:
                    text.t();
                    if (!text.u())
                    {
                        this.headElement = this.InsertHtmlElement(YFP.O(-745897631), new OCm(), true, false);
                        this.mode = QCm.d.InHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InHead:
                    // The head-like modes insert the g() part in place and then apply t(). Any
                    // remainder ends the current section and is reprocessed. Example: in InHead a
                    // remainder causes v() and AfterHead; AfterHead then inserts an implied body
                    // and switches to InBody, where the remainder is finally inserted.
                    whitespace = text.g();
                    if (whitespace != string.Empty)
                    {
                        this.InsertText(whitespace);
                    }
                    text.t();
                    if (!text.u())
                    {
                        this.openElements.v();
                        this.mode = QCm.d.AfterHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InHeadNoscript:
                    whitespace = text.g();
                    if (whitespace != string.Empty)
                    {
                        this.InsertText(whitespace);
                    }
                    text.t();
                    if (!text.u())
                    {
                        this.openElements.v();
                        this.mode = QCm.d.InHead;
                        reprocess = true;
                    }
                    break;
                case QCm.d.AfterHead:
                    whitespace = text.g();
                    if (whitespace != string.Empty)
                    {
                        this.InsertText(whitespace);
                    }
                    text.t();
                    if (!text.u())
                    {
                        this.InsertHtmlElement(YFP.O(-745852895), new OCm(), true, false);
                        this.mode = QCm.d.InBody;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InBody:
                case QCm.d.InCaption:
                case QCm.d.InCell:
                    // Body-like modes: after n(), non-empty text first reconstructs formatting
                    // elements so it is appended after them. m() decides whether framesetOk is
                    // cleared.
                    text.n();
                    if (!text.u())
                    {
                        this.ReconstructFormattingElements(false);
                        this.InsertText(text);
                        if (text.m())
                        {
                            this.framesetOk = false;
                        }
                    }
                    break;
                case QCm.d.Text:
                    // Text mode inserts the characters as they are, without the n() step.
                    if (!text.u())
                    {
                        this.InsertText(text);
                    }
                    break;
                case QCm.d.InTable:
                case QCm.d.InTableBody:
                case QCm.d.InRow:
                    // When a foster target is the node B() returns, the text is buffered:
                    // pendingTableText.v() is called, the mode is saved, InTableText is entered,
                    // and the token is reprocessed into the buffer. Otherwise the text is handled
                    // as in the body, without fostering.
                    if (this.IsCurrentFosterTarget())
                    {
                        this.pendingTableText.v();
                        this.originalMode = this.mode;
                        this.mode = QCm.d.InTableText;
                        reprocess = true;
                    }
                    else
                    {
                        text.n();
                        if (!text.u())
                        {
                            this.ReconstructFormattingElements(false);
                            this.InsertText(text);
                            if (text.m())
                            {
                                this.framesetOk = false;
                            }
                        }
                    }
                    break;
                case QCm.d.InTableText:
                    // In InTableText the text goes into the buffer after n(). FlushTableText later
                    // decides where it ends up.
                    text.n();
                    if (!text.u())
                    {
                        this.pendingTableText.b(text);
                    }
                    break;
                case QCm.d.InColumnGroup:
                    whitespace = text.g();
                    if (whitespace != string.Empty)
                    {
                        this.InsertText(whitespace);
                    }
                    text.t();
                    // Text left after t() ends the column group only when more than one node is on
                    // the stack. With N() of 1 it is dropped.
                    if (!text.u() && this.openElements.N() > 1)
                    {
                        this.openElements.v();
                        this.mode = QCm.d.InTable;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InSelect:
                case QCm.d.InSelectInTable:
                    text.n();
                    if (!text.u())
                    {
                        this.InsertText(text);
                    }
                    break;
                case QCm.d.AfterBody:
                case QCm.d.AfterAfterBody:
                    // After the body, the g() part is inserted, with reconstruction, without
                    // leaving the mode. Any remainder returns to InBody and is reprocessed.
                    whitespace = text.g();
                    if (whitespace != string.Empty)
                    {
                        this.ReconstructFormattingElements(false);
                        this.InsertText(whitespace);
                    }
                    text.t();
                    if (!text.u())
                    {
                        this.mode = QCm.d.InBody;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InFrameset:
                case QCm.d.AfterFrameset:
                    // The frameset modes insert only the e() part and then call v() on the text,
                    // with no mode change and no reprocess.
                    whitespace = text.e();
                    if (whitespace != string.Empty)
                    {
                        this.ReconstructFormattingElements(false);
                        this.InsertText(whitespace);
                    }
                    text.v();
                    break;
                case QCm.d.AfterAfterFrameset:
                    whitespace = text.e();
                    if (whitespace != string.Empty)
                    {
                        this.ReconstructFormattingElements(false);
                        this.InsertText(whitespace);
                    }
                    text.v();
                    break;
                default:
                    throw new System.InvalidOperationException(YFP.O(-746493132));
            }
        }
    }

    /// <summary>
    /// Foreign text: O() decides whether framesetOk is cleared, B() is applied, and the text is
    /// inserted through AppendToCurrent without reconstructing formatting elements.
    /// </summary>
    private void ProcessForeignCharacters(LCm token)
    {
        ACm text = new ACm(token.v());
        if (text.O())
        {
            this.framesetOk = false;
        }
        text.B();
        this.InsertText(text);
    }

    /// <summary>
    /// End-of-file rules drive the mode forward and create implied nodes until a final mode is
    /// reached. Trace for an empty stream: Initial sets Quirks, BeforeHtml creates the root,
    /// BeforeHead inserts the head, InHead calls v(), AfterHead inserts the body, and InBody calls
    /// openElements.c() and stops. So even empty input returns a root after head and body elements
    /// have been inserted.
    /// </summary>
    private void ProcessEndOfFile()
    {
        bool reprocess = true;
        while (reprocess)
        {
            reprocess = false;
            switch (this.mode)
            {
                case QCm.d.Initial:
                    this.quirksMode = KCm.Quirks;
                    this.mode = QCm.d.BeforeHtml;
                    reprocess = true;
                    break;
                case QCm.d.BeforeHtml:
                    this.htmlElement = this.CreateElement(YFP.O(-745848072), YFP.O(-746484367), new OCm(), true);
                    this.mode = QCm.d.BeforeHead;
                    reprocess = true;
                    break;
                case QCm.d.BeforeHead:
                    this.headElement = this.InsertHtmlElement(YFP.O(-745897631), new OCm(), true, false);
                    this.mode = QCm.d.InHead;
                    reprocess = true;
                    break;
                case QCm.d.InHead:
                    this.openElements.v();
                    this.mode = QCm.d.AfterHead;
                    reprocess = true;
                    break;
                case QCm.d.InHeadNoscript:
                    this.openElements.v();
                    this.mode = QCm.d.InHead;
                    reprocess = true;
                    break;
                case QCm.d.AfterHead:
                    this.InsertHtmlElement(YFP.O(-745852895), new OCm(), true, false);
                    this.mode = QCm.d.InBody;
                    reprocess = true;
                    break;
                case QCm.d.Text:
                    // Text content still open at end of file is ended, and the original mode then
                    // handles the end of file.
                    this.openElements.v();
                    this.mode = this.originalMode;
                    reprocess = true;
                    break;
                case QCm.d.InTableText:
                    // Pending table text is flushed before finishing, so buffered characters still
                    // reach the tree.
                    this.FlushTableText();
                    reprocess = true;
                    break;
                case QCm.d.InColumnGroup:
                    // In a column group with one node left, openElements.c() is called and
                    // handling stops. Otherwise the group ends and InTable handles the end of
                    // file.
                    if (this.openElements.N() == 1)
                    {
                        this.openElements.c();
                    }
                    else
                    {
                        this.openElements.v();
                        this.mode = QCm.d.InTable;
                        reprocess = true;
                    }
                    break;
                case QCm.d.InBody:
                case QCm.d.InTable:
                case QCm.d.InCaption:
                case QCm.d.InTableBody:
                case QCm.d.InRow:
                case QCm.d.InCell:
                case QCm.d.InSelect:
                case QCm.d.InSelectInTable:
                case QCm.d.AfterBody:
                case QCm.d.InFrameset:
                case QCm.d.AfterFrameset:
                case QCm.d.AfterAfterBody:
                case QCm.d.AfterAfterFrameset:
                    // Every remaining mode stops here. No implied end tags or adoption steps run
                    // at end of file.
                    this.openElements.c();
                    break;
                default:
                    throw new System.InvalidOperationException(YFP.O(-746493132));
            }
        }
    }

    /// <summary>
    /// Walks back from the last list entry until IsMarkerOrOpen holds, then forward, inserting and
    /// pushing a new default-namespace element with each entry's l() and R() and storing it in that
    /// slot with m(index, element). Example: with entries A, B, C, A satisfying openElements.e and
    /// B, C not, the walk stops at A, and new elements for B then C are inserted. An empty list
    /// gives index -1, which counts as a stop, so nothing is inserted.
    /// </summary>
    private void ReconstructFormattingElements(bool foster)
    {
        int index = this.formattingElements.g() - 1;
        for (; !this.IsMarkerOrOpen(index); index--)
        {
        }
        index++;
        for (; index < this.formattingElements.g(); index++)
        {
            VCm entry = this.formattingElements[index];
            VCm element = this.InsertHtmlElement(entry.l(), entry.R(), true, foster);
            this.formattingElements.m(index, element);
        }
    }

    /// <summary>
    /// Adoption agency for a formatting end tag, at most eight passes. Each pass takes the list
    /// entry formattingElements.u(name) returns. With none, CloseElement handles the tag. An entry
    /// absent from openElements is dropped from the list. An entry out of scope changes nothing.
    /// The first special node above the entry in openElements is the furthest block; without one,
    /// openElements.b and formattingElements.B are called for the entry and the pass ends.
    /// </summary>
    private void RunAdoptionAgency(string name)
    {
        for (int attempt = 0; attempt < 8; attempt++)
        {
            VCm formattingElement = this.formattingElements.u(name);
            if (formattingElement == null)
            {
                this.CloseElement(name);
                return;
            }
            int formattingIndex = this.openElements.g(formattingElement);
            if (formattingIndex < 0)
            {
                this.formattingElements.B(formattingElement);
                return;
            }
            if (!this.IsInScope(formattingElement))
            {
                return;
            }
            VCm furthestBlock = null;
            int furthestIndex = -1;
            for (int index = formattingIndex + 1; index < this.openElements.N(); index++)
            {
                VCm candidate = this.openElements[index];
                if (IsSpecial(candidate))
                {
                    furthestBlock = candidate;
                    furthestIndex = index;
                    break;
                }
            }
            if (furthestBlock == null)
            {
                this.openElements.b(formattingIndex);
                this.formattingElements.B(formattingElement);
                return;
            }
            // The node just below the formatting element in openElements is the common ancestor,
            // and the bookmark starts at the element's list index.
            VCm commonAncestor = this.openElements[formattingIndex - 1];
            int bookmark = this.formattingElements.O(formattingElement);
            int nodeIndex = furthestIndex;
            VCm lastNode = furthestBlock;
            // The inner walk goes down from the furthest block for at most three steps. A node
            // with no list entry gets openElements.n(node). A listed node other than the
            // formatting element is cloned; the clone goes into its list slot with m() and into
            // its stack slot, and the previous lastNode is moved under it. Reaching the formatting
            // element itself stops the walk.
            for (int step = 0; step < 3; step++)
            {
                nodeIndex--;
                VCm node = this.openElements[nodeIndex];
                int entryIndex = this.formattingElements.O(node);
                if (entryIndex < 0)
                {
                    this.openElements.n(node);
                }
                else
                {
                    if (object.ReferenceEquals(node, formattingElement))
                    {
                        break;
                    }
                    VCm replacement = this.CreateElement(node.l(), node.x(), node.R(), false);
                    this.formattingElements.m(entryIndex, replacement);
                    this.openElements[nodeIndex] = replacement;
                    node = replacement;
                    // The bookmark moves to the first clone's list index, which is where the new
                    // formatting element is later placed with b().
                    if (object.ReferenceEquals(lastNode, furthestBlock))
                    {
                        bookmark = entryIndex;
                    }
                    if (lastNode.b() != null)
                    {
                        lastNode.b().S().n(lastNode);
                    }
                    node.S().t(lastNode);
                    lastNode = node;
                }
            }
            // lastNode leaves its current b() node's S() list and is then placed under the common
            // ancestor, or foster-parented when the common ancestor is a foster target.
            if (lastNode.b() != null)
            {
                lastNode.b().S().n(lastNode);
            }
            if (IsFosterTarget(commonAncestor))
            {
                this.FosterParent(lastNode);
            }
            else
            {
                commonAncestor.S().t(lastNode);
            }
            // A clone of the formatting element receives S().B(furthestBlock.S()) before it is
            // itself appended to the furthest block's S() list. It then replaces the original in
            // the list at the bookmark and, through m(), in openElements.
            VCm newElement = this.CreateElement(formattingElement.l(), formattingElement.x(), formattingElement.R(), false);
            newElement.S().B(furthestBlock.S());
            furthestBlock.S().t(newElement);
            this.formattingElements.B(formattingElement);
            this.formattingElements.b(bookmark, newElement);
            this.openElements.n(formattingElement);
            // furthestIndex is looked up again because the earlier calls may have moved the
            // furthest block; the clone goes in at the index right after it.
            furthestIndex = this.openElements.g(furthestBlock);
            this.openElements.m(furthestIndex + 1, newElement);
        }
    }

    /// <summary>
    /// Stop test for ReconstructFormattingElements. Any index outside the list counts as a stop, as
    /// does a null entry or an entry for which openElements.e holds.
    /// </summary>
    private bool IsMarkerOrOpen(int index)
    {
        if (index < 0 || index >= this.formattingElements.g())
        {
            return true;
        }
        VCm entry = this.formattingElements[index];
        return entry == null || this.openElements.e(entry);
    }

    /// <summary>
    /// Picks the mode from the deepest default-namespace node that maps to one, scanning from N() -
    /// 1 down and skipping foreign nodes. A cell name at index 0 is skipped, the head name maps to
    /// InBody, the root name maps to BeforeHead, and with no match the result is InBody. Example: a
    /// stack ending with the table, section and row names gives InRow.
    /// </summary>
    private void ResetInsertionMode()
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.x() != YFP.O(-746484367))
            {
                continue;
            }
            string name = node.l();
            if (name == YFP.O(-745914618))
            {
                this.mode = QCm.d.InSelect;
                return;
            }
            if ((name == YFP.O(-745852904) || name == YFP.O(-745852927)) && index > 0)
            {
                this.mode = QCm.d.InCell;
                return;
            }
            if (name == YFP.O(-745852695))
            {
                this.mode = QCm.d.InRow;
                return;
            }
            if (name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750))
            {
                this.mode = QCm.d.InTableBody;
                return;
            }
            if (name == YFP.O(-746427819))
            {
                this.mode = QCm.d.InCaption;
                return;
            }
            if (name == YFP.O(-746484070))
            {
                this.mode = QCm.d.InColumnGroup;
                return;
            }
            if (name == YFP.O(-745852908))
            {
                this.mode = QCm.d.InTable;
                return;
            }
            if (name == YFP.O(-745897631) || name == YFP.O(-745852895))
            {
                this.mode = QCm.d.InBody;
                return;
            }
            if (name == YFP.O(-746453386))
            {
                this.mode = QCm.d.InFrameset;
                return;
            }
            if (name == YFP.O(-745848072))
            {
                this.mode = QCm.d.BeforeHead;
                return;
            }
        }
        this.mode = QCm.d.InBody;
    }

    private void EnterRawText()
    {
        tokenizer.K();
        this.originalMode = this.mode;
        this.mode = QCm.d.Text;
    }

    private void EnterScriptData()
    {
        tokenizer.I();
        this.originalMode = this.mode;
        this.mode = QCm.d.Text;
    }

    private void EnterRcdata()
    {
        tokenizer.M();
        this.originalMode = this.mode;
        this.mode = QCm.d.Text;
    }

    /// <summary>
    /// Ends an open -745837290 element only when it is in button scope; otherwise nothing happens.
    /// </summary>
    private void CloseParagraphInButtonScope()
    {
        if (this.HasElementInButtonScope(YFP.O(-745837290), YFP.O(-746484367)))
        {
            this.GenerateImpliedEndTagsAndPop(YFP.O(-745837290));
        }
    }

    /// <summary>
    /// The target name is excluded from the implied end tags so the element itself is still there
    /// for PopUntil. Without the exclusion, an implied-end name could be removed early, and
    /// PopUntil would keep calling v() on the nodes below it.
    /// </summary>
    private void GenerateImpliedEndTagsAndPop(string name)
    {
        this.GenerateImpliedEndTagsExcept(name);
        this.PopUntil(name);
    }

    /// <summary>
    /// Matches by l() alone, in any namespace, and gives up without any change at the first special
    /// node found before a match.
    /// </summary>
    private void ProcessAnyOtherEndTag(string name)
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == name)
            {
                this.GenerateImpliedEndTagsExcept(name);
                this.PopUntil(name);
                return;
            }
            if (IsSpecial(node))
            {
                return;
            }
        }
    }

    private void MergeAttributesIntoRoot(OCm attributes)
    {
        this.MergeAttributes(attributes, 0);
    }

    /// <summary>
    /// Each attribute of the tag goes to R().t of openElements[index]. The index is not checked
    /// here: the body path checks index 1 with IsElementAt first, and the root path passes 0.
    /// </summary>
    private void MergeAttributes(OCm attributes, int index)
    {
        VCm element = this.openElements[index];
        foreach (mCm attribute in attributes)
        {
            element.R().t(attribute);
        }
    }

    /// <summary>
    /// Returns null for any index outside 0 to N() - 1.
    /// </summary>
    private VCm GetOpenElement(int index)
    {
        if (index >= 0 && index < this.openElements.N())
        {
            return this.openElements[index];
        }
        return null;
    }

    /// <summary>
    /// Returns the deepest table-name node in the default namespace, or null when there is none.
    /// FosterParent anchors on it.
    /// </summary>
    private VCm FindLastTable()
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.x() == YFP.O(-746484367) && node.l() == YFP.O(-745852908))
            {
                return node;
            }
        }
        return null;
    }

    /// <summary>
    /// Calls v() repeatedly, reading B() before each call, and stops after the call whose node's
    /// l() equals name, in any namespace. With no such node it continues until u() holds.
    /// </summary>
    private void PopUntil(string name)
    {
        while (!this.openElements.u())
        {
            VCm node = this.openElements.B();
            this.openElements.v();
            if (node.l() == name)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Same loop, stopping after the first heading of any level.
    /// </summary>
    private void PopUntilHeading()
    {
        while (!this.openElements.u())
        {
            VCm node = this.openElements.B();
            this.openElements.v();
            if (IsHeading(node))
            {
                return;
            }
        }
    }

    /// <summary>
    /// Same loop, stopping after the first node with either cell name, checked by name only.
    /// </summary>
    private void PopUntilCell()
    {
        while (!this.openElements.u())
        {
            VCm node = this.openElements.B();
            this.openElements.v();
            if (node.l() == YFP.O(-745852904) || node.l() == YFP.O(-745852927))
            {
                return;
            }
        }
    }

    /// <summary>
    /// Calls v() until IsTableContext holds. That test also accepts the root name, so the loop ends
    /// at a root-name node.
    /// </summary>
    private void ClearStackToTableContext()
    {
        while (!this.IsTableContext())
        {
            this.openElements.v();
        }
    }

    /// <summary>
    /// Same pattern: a section name or the root name stops it.
    /// </summary>
    private void ClearStackToTableBodyContext()
    {
        while (!this.IsTableBodyContext())
        {
            this.openElements.v();
        }
    }

    /// <summary>
    /// Same pattern: the row name or the root name stops it.
    /// </summary>
    private void ClearStackToTableRowContext()
    {
        while (!this.IsTableRowContext())
        {
            this.openElements.v();
        }
    }

    /// <summary>
    /// Calls v() until IsHtmlOrIntegrationPoint holds. The foreign breakout calls v() once before
    /// this.
    /// </summary>
    private void PopUntilHtmlOrIntegrationPoint()
    {
        while (!this.IsHtmlOrIntegrationPoint())
        {
            this.openElements.v();
        }
    }

    /// <summary>
    /// True at either kind of integration point or when the node B() returns is in the default
    /// namespace.
    /// </summary>
    private bool IsHtmlOrIntegrationPoint()
    {
        return this.IsMathMlTextIntegrationPoint() || this.IsHtmlIntegrationPoint() || this.IsCurrentNodeHtml();
    }

    private bool IsCurrentNodeHtml()
    {
        // Checks only the namespace; the node's name plays no part.
        return this.openElements.B().x() == YFP.O(-746484367);
    }

    /// <summary>
    /// Integration-point test for the node B() returns. In the -746496952 namespace, only
    /// -746497007 whose -746453403 attribute, lowercased, equals one of two constants. In the
    /// -745955171 namespace, three names. In the -745670536 namespace, any name StripPrefix reduces
    /// to -746381686. Everything else is false.
    /// </summary>
    private bool IsHtmlIntegrationPoint()
    {
        VCm current = this.openElements.B();
        string ns = current.x();
        if (ns == YFP.O(-746496952))
        {
            if (current.l() == YFP.O(-746497007))
            {
                // A missing attribute is read as string.Empty before lowercasing.
                string encoding = current.R().B(YFP.O(-746453403), string.Empty).ToLowerInvariant();
                return encoding == YFP.O(-745849592) || encoding == YFP.O(-746434261);
            }
            return false;
        }
        if (ns == YFP.O(-745955171))
        {
            return current.l() == YFP.O(-746493943) || current.l() == YFP.O(-746345345) || current.l() == YFP.O(-745852867);
        }
        if (ns == YFP.O(-745670536))
        {
            return this.StripPrefix(current.l()) == YFP.O(-746381686);
        }
        return false;
    }

    private bool IsMathMlTextIntegrationPoint()
    {
        VCm current = this.openElements.B();
        // Five names in the -746496952 namespace count as text integration points.
        return current.x() == YFP.O(-746496952) && (current.l() == YFP.O(-746493467) || current.l() == YFP.O(-746493458) || current.l() == YFP.O(-745880410) || current.l() == YFP.O(-745882028) || current.l() == YFP.O(-746493481));
    }

    /// <summary>
    /// Out-of-range indexes give false because GetOpenElement returns null for them.
    /// </summary>
    private bool IsElementAt(string name, string ns, int index)
    {
        VCm node = this.GetOpenElement(index);
        return node != null && node.l() == name && node.x() == ns;
    }

    /// <summary>
    /// Walks down from N() - 1. The name test runs before the boundary test, so a boundary node
    /// that is itself the target still counts as in scope.
    /// </summary>
    private bool HasElementInScope(string name, string ns)
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == name && node.x() == ns)
            {
                return true;
            }
            if (this.IsScopeBoundary(node))
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Same walk as HasElementInScope, but matching by reference; used for the adoption agency and
    /// the form end tag.
    /// </summary>
    private bool IsInScope(VCm element)
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (object.ReferenceEquals(node, element))
            {
                return true;
            }
            if (this.IsScopeBoundary(node))
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Any of the six heading names counts, so this test does not distinguish heading levels.
    /// </summary>
    private bool HasHeadingInScope()
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (IsHeading(node))
            {
                return true;
            }
            if (this.IsScopeBoundary(node))
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Button scope is normal scope plus one extra stop: a -746493791 node in the same namespace.
    /// That stop is checked after the name match, so searching for that name itself still works.
    /// </summary>
    private bool HasElementInButtonScope(string name, string ns)
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == name && node.x() == ns)
            {
                return true;
            }
            if (this.IsScopeBoundary(node))
            {
                return false;
            }
            if (node.l() == YFP.O(-746493791) && node.x() == ns)
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// List-item scope adds the -746427828 and -746427813 names in the given namespace as extra
    /// stops.
    /// </summary>
    private bool HasElementInListItemScope(string name, string ns)
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == name && node.x() == ns)
            {
                return true;
            }
            if (this.IsScopeBoundary(node))
            {
                return false;
            }
            if (node.l() == YFP.O(-746427828) || node.l() == YFP.O(-746427813))
            {
                if (node.x() == ns)
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Table-scope walk: only a root-name or table-name node in the default namespace stops it. Any
    /// of the three section names in the default namespace is a match.
    /// </summary>
    private bool HasTableBodyInTableScope()
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == YFP.O(-746483725) || node.l() == YFP.O(-746483754) || node.l() == YFP.O(-746483750))
            {
                if (node.x() == YFP.O(-746484367))
                {
                    return true;
                }
            }
            if (node.l() == YFP.O(-745848072) || node.l() == YFP.O(-745852908))
            {
                if (node.x() == YFP.O(-746484367))
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The same table-scope walk, matching either cell name.
    /// </summary>
    private bool HasCellInTableScope()
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == YFP.O(-745852904) || node.l() == YFP.O(-745852927))
            {
                if (node.x() == YFP.O(-746484367))
                {
                    return true;
                }
            }
            if (node.l() == YFP.O(-745848072) || node.l() == YFP.O(-745852908))
            {
                if (node.x() == YFP.O(-746484367))
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Table scope for one name: only a root-name or table-name node in the default namespace stops
    /// the search, so every other node, foreign ones included, is looked through.
    /// </summary>
    private bool HasElementInTableScope(string name, string ns)
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == name && node.x() == ns)
            {
                return true;
            }
            if (node.l() == YFP.O(-745848072) || node.l() == YFP.O(-745852908))
            {
                if (node.x() == YFP.O(-746484367))
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Select scope: every node other than a default-namespace node with the option or optgroup
    /// name (as IsCurrentOption and IsCurrentOptgroup test them) stops the search. So only those
    /// two names may lie above the target. Example: select, optgroup, option from bottom to top
    /// finds the select; a select with any other node above it fails at that node.
    /// </summary>
    private bool HasElementInSelectScope(string name, string ns)
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == name && node.x() == ns)
            {
                return true;
            }
            if (node.l() != YFP.O(-745914613) && node.l() != YFP.O(-746493171) || node.x() != YFP.O(-746484367))
            {
                return false;
            }
        }
        return false;
    }

    private void GenerateImpliedEndTags()
    {
        this.GenerateImpliedEndTagsExcept(string.Empty);
    }

    /// <summary>
    /// Calls v() while the node B() returns is a default-namespace node with one of the eight
    /// implied-end names other than excluded. The first node that fails the test ends the loop.
    /// </summary>
    private void GenerateImpliedEndTagsExcept(string excluded)
    {
        VCm current;
        bool implied;
        do
        {
            current = this.openElements.B();
            implied = current.x() == YFP.O(-746484367) && (current.l() == YFP.O(-745898232) || current.l() == YFP.O(-746484124) || current.l() == YFP.O(-746427851) || current.l() == YFP.O(-745914613) || current.l() == YFP.O(-746493171) || current.l() == YFP.O(-745837290) || current.l() == YFP.O(-746493830) || current.l() == YFP.O(-746493839));
            implied = implied && current.l() != excluded;
            if (implied)
            {
                this.openElements.v();
            }
        } while (implied);
    }

    private bool IsCurrentHeading()
    {
        return IsHeading(this.openElements.B());
    }

    private bool IsCurrentFosterTarget()
    {
        return IsFosterTarget(this.openElements.B());
    }

    private bool IsCurrentOption()
    {
        VCm current = this.openElements.B();
        return current.x() == YFP.O(-746484367) && current.l() == YFP.O(-745914613);
    }

    private bool IsCurrentOptgroup()
    {
        VCm current = this.openElements.B();
        return current.x() == YFP.O(-746484367) && current.l() == YFP.O(-746493171);
    }

    private bool IsPreviousOptgroup()
    {
        // Looks at the node one below the top, at index N() - 2, so at least two nodes are
        // required.
        if (this.openElements.N() > 1)
        {
            VCm previous = this.openElements[this.openElements.N() - 2];
            return previous.x() == YFP.O(-746484367) && previous.l() == YFP.O(-746493171);
        }
        return false;
    }

    private bool IsCurrentRootHtml()
    {
        VCm current = this.openElements.B();
        // True only when a root-name node is the single entry on openElements; a root-name node
        // with others above it does not count.
        return current.x() == YFP.O(-746484367) && current.l() == YFP.O(-745848072) && this.openElements.N() == 1;
    }

    private bool IsCurrentFrameset()
    {
        VCm current = this.openElements.B();
        return current.x() == YFP.O(-746484367) && current.l() == YFP.O(-746453386);
    }

    /// <summary>
    /// The three context tests are the stop conditions for stack clearing, and each also accepts
    /// the root name.
    /// </summary>
    private bool IsTableContext()
    {
        VCm current = this.openElements.B();
        return current.x() == YFP.O(-746484367) && (current.l() == YFP.O(-745852908) || current.l() == YFP.O(-745848072));
    }

    private bool IsTableBodyContext()
    {
        VCm current = this.openElements.B();
        return current.x() == YFP.O(-746484367) && (current.l() == YFP.O(-746483725) || current.l() == YFP.O(-746483754) || current.l() == YFP.O(-746483750) || current.l() == YFP.O(-745848072));
    }

    private bool IsTableRowContext()
    {
        VCm current = this.openElements.B();
        return current.x() == YFP.O(-746484367) && (current.l() == YFP.O(-745852695) || current.l() == YFP.O(-745848072));
    }

    /// <summary>
    /// The closing steps use the -746427851 constant rather than the name parameter. The search
    /// stops at special nodes other than the three exempt names, and that exemption compares names
    /// only.
    /// </summary>
    private void CloseListItem(string name, string ns)
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == name && node.x() == ns)
            {
                this.GenerateImpliedEndTagsExcept(YFP.O(-746427851));
                this.PopUntil(YFP.O(-746427851));
                return;
            }
            if (IsSpecialExceptAddressDivParagraph(node))
            {
                return;
            }
        }
    }

    /// <summary>
    /// Closes the nearest default-namespace node with either of the two names, using that node's
    /// own name, and stops early at special nodes other than the three exempt names.
    /// </summary>
    private void CloseDefinitionItem()
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == YFP.O(-745898232) || node.l() == YFP.O(-746484124))
            {
                if (node.x() == YFP.O(-746484367))
                {
                    this.GenerateImpliedEndTagsExcept(node.l());
                    this.PopUntil(node.l());
                    return;
                }
            }
            if (IsSpecialExceptAddressDivParagraph(node))
            {
                return;
            }
        }
    }

    /// <summary>
    /// Closes the nearest node with this name in any namespace: implied end tags for other names
    /// run first, then openElements.b(index) is called. A special node reached first stops the
    /// search with nothing changed.
    /// </summary>
    private void CloseElement(string name)
    {
        for (int index = this.openElements.N() - 1; index >= 0; index--)
        {
            VCm node = this.openElements[index];
            if (node.l() == name)
            {
                this.GenerateImpliedEndTagsExcept(name);
                this.openElements.b(index);
                return;
            }
            if (IsSpecial(node))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Creates a node without attaching it to a parent. It is used for the root and for
    /// adoption-agency clones, whose placement the caller handles.
    /// </summary>
    private VCm CreateElement(string name, string ns, OCm attributes, bool push)
    {
        VCm element = new VCm(name, ns, attributes);
        if (push)
        {
            this.openElements.t(element);
        }
        return element;
    }

    private VCm InsertHtmlElement(string name, OCm attributes, bool push, bool foster)
    {
        return this.InsertElement(name, YFP.O(-746484367), attributes, push, foster);
    }

    /// <summary>
    /// Attaches first and pushes second, so the append target is read from the stack before
    /// openElements.t is called. foster takes effect only when the node B() returns is a foster
    /// target.
    /// </summary>
    private VCm InsertElement(string name, string ns, OCm attributes, bool push, bool foster)
    {
        VCm element = new VCm(name, ns, attributes);
        if (foster && this.IsCurrentFosterTarget())
        {
            this.FosterParent(element);
        }
        else
        {
            this.AppendToCurrent(element);
        }
        if (push)
        {
            this.openElements.t(element);
        }
        return element;
    }

    /// <summary>
    /// Each call creates a separate rCm node and appends it through AppendToCurrent; no merging
    /// with a neighbouring text node happens here.
    /// </summary>
    private void InsertText(string text)
    {
        this.AppendToCurrent(new rCm(text));
    }

    private void InsertText(ACm text)
    {
        this.InsertText(text.N());
    }

    /// <summary>
    /// Buffered table text goes through FosterParent as a single rCm node.
    /// </summary>
    private void FosterText(ACm text)
    {
        this.FosterParent(new rCm(text.N()));
    }

    private void AppendToCurrent(ICm node)
    {
        this.openElements.B().S().t(node);
    }

    /// <summary>
    /// With no table name on the stack, the node is appended to openElements[0]. Otherwise it is
    /// inserted into the table's b() node's S() list at the index u(table) reports. A table with no
    /// b() node uses the stack entry just below the table instead, and a negative index makes the
    /// node be appended at the end.
    /// </summary>
    private void FosterParent(ICm node)
    {
        VCm table = this.FindLastTable();
        if (table == null)
        {
            this.openElements[0].S().t(node);
            return;
        }
        VCm parent = table.b();
        if (parent == null)
        {
            int tableIndex = this.openElements.g(table);
            parent = this.openElements[tableIndex - 1];
        }
        int position = parent.S().u(table);
        if (position >= 0)
        {
            parent.S().b(position, node);
            return;
        }
        parent.S().t(node);
    }

    /// <summary>
    /// The buffer's m() decides the path. When it holds, formatting elements are reconstructed with
    /// fostering, the text is fostered if the node B() returns is a foster target, and framesetOk
    /// is cleared; otherwise the text is inserted in place. Either way the mode returns to
    /// originalMode.
    /// </summary>
    private void FlushTableText()
    {
        if (this.pendingTableText.m())
        {
            this.ReconstructFormattingElements(true);
            if (this.IsCurrentFosterTarget())
            {
                this.FosterText(this.pendingTableText);
            }
            else
            {
                this.InsertText(this.pendingTableText);
            }
            this.framesetOk = false;
        }
        else
        {
            this.InsertText(this.pendingTableText);
        }
        this.mode = this.originalMode;
    }

    /// <summary>
    /// Scope boundaries fall into three namespace groups, plus -745670536 nodes whose name
    /// StripPrefix reduces to -746381686. The name is matched first and the namespace then decides,
    /// so a node with a listed name in another namespace is not a boundary.
    /// </summary>
    private bool IsScopeBoundary(VCm node)
    {
        if (node.x() == YFP.O(-745670536) && this.StripPrefix(node.l()) == YFP.O(-746381686))
        {
            return true;
        }
        string name = node.l();
        if (name == YFP.O(-746484062) || name == YFP.O(-745916292) || name == YFP.O(-746427819) || name == YFP.O(-745675292) || name == YFP.O(-745848072) || name == YFP.O(-745852908) || name == YFP.O(-745852904) || name == YFP.O(-745852927))
        {
            return node.x() == YFP.O(-746484367);
        }
        if (name == YFP.O(-746493481) || name == YFP.O(-746493467) || name == YFP.O(-745880410) || name == YFP.O(-746493458) || name == YFP.O(-745882028) || name == YFP.O(-746497007))
        {
            return node.x() == YFP.O(-746496952);
        }
        if (name == YFP.O(-746345345) || name == YFP.O(-745852867) || name == YFP.O(-746493943))
        {
            return node.x() == YFP.O(-745955171);
        }
        return false;
    }

    /// <summary>
    /// Six heading names, in the default namespace only.
    /// </summary>
    private static bool IsHeading(VCm node)
    {
        return node.x() == YFP.O(-746484367) && (node.l() == YFP.O(-746487632) || node.l() == YFP.O(-746487623) || node.l() == YFP.O(-746487646) || node.l() == YFP.O(-746487637) || node.l() == YFP.O(-746487652) || node.l() == YFP.O(-746487675));
    }

    /// <summary>
    /// Five table-structure names in the default namespace, under which new nodes are
    /// foster-parented when the foster flag is set.
    /// </summary>
    private static bool IsFosterTarget(VCm node)
    {
        return node.x() == YFP.O(-746484367) && (node.l() == YFP.O(-745852908) || node.l() == YFP.O(-746483750) || node.l() == YFP.O(-746483725) || node.l() == YFP.O(-746483754) || node.l() == YFP.O(-745852695));
    }

    /// <summary>
    /// Special nodes except three names, which are compared by name only.
    /// </summary>
    private static bool IsSpecialExceptAddressDivParagraph(VCm node)
    {
        return IsSpecial(node) && node.l() != YFP.O(-746484006) && node.l() != YFP.O(-745852462) && node.l() != YFP.O(-745837290);
    }

    /// <summary>
    /// Special-node test used by the adoption agency, CloseElement, ProcessAnyOtherEndTag and the
    /// list-item closers. The long list counts only in the default namespace, five names only in
    /// -746496952, two only in -745955171, and -745852867 in either the default or the -745955171
    /// namespace.
    /// </summary>
    private static bool IsSpecial(VCm node)
    {
        string name = node.l();
        if (name == YFP.O(-746484006) || name == YFP.O(-746484024) || name == YFP.O(-746493114) || name == YFP.O(-746427819) || name == YFP.O(-746493142) || name == YFP.O(-746493718) || name == YFP.O(-746493736) || name == YFP.O(-746427498) || name == YFP.O(-745675292) || name == YFP.O(-746493746) || name == YFP.O(-745835957) || name == YFP.O(-746484211)
            || name == YFP.O(-745691096) || name == YFP.O(-746427842) || name == YFP.O(-745916292) || name == YFP.O(-745914618) || name == YFP.O(-745852419) || name == YFP.O(-745691077) || name == YFP.O(-746484062) || name == YFP.O(-746484159) || name == YFP.O(-746484170) || name == YFP.O(-745672131) || name == YFP.O(-746493791) || name == YFP.O(-746493802)
            || name == YFP.O(-746351214) || name == YFP.O(-745915536) || name == YFP.O(-745897631) || name == YFP.O(-746003643) || name == YFP.O(-745916319) || name == YFP.O(-745848072) || name == YFP.O(-746484130) || name == YFP.O(-746428031) || name == YFP.O(-745852895)
            || name == YFP.O(-745977647) || name == YFP.O(-745852908) || name == YFP.O(-746483725) || name == YFP.O(-746483754) || name == YFP.O(-746483750) || name == YFP.O(-745953487) || name == YFP.O(-745915153) || name == YFP.O(-746008212) || name == YFP.O(-746493797) || name == YFP.O(-746484034) || name == YFP.O(-745915622)
            || name == YFP.O(-746484699) || name == YFP.O(-746493088) || name == YFP.O(-746484070) || name == YFP.O(-746484682) || name == YFP.O(-746453386) || name == YFP.O(-746493097) || name == YFP.O(-746483737)
            || name == YFP.O(-746487666) || name == YFP.O(-746484115)
            || name == YFP.O(-746487632) || name == YFP.O(-746487623) || name == YFP.O(-746487646) || name == YFP.O(-746487637) || name == YFP.O(-746487652) || name == YFP.O(-746487675)
            || name == YFP.O(-745898232) || name == YFP.O(-745852904) || name == YFP.O(-745852927) || name == YFP.O(-746427851) || name == YFP.O(-746484109) || name == YFP.O(-746427828) || name == YFP.O(-746427813) || name == YFP.O(-746002592) || name == YFP.O(-745880596) || name == YFP.O(-745852695) || name == YFP.O(-746484124)
            || name == YFP.O(-745972003) || name == YFP.O(-745827814) || name == YFP.O(-745852462) || name == YFP.O(-745914559) || name == YFP.O(-746484208) || name == YFP.O(-745915943) || name == YFP.O(-746493809) || name == YFP.O(-746427516)
            || name == YFP.O(-745837290) || name == YFP.O(-746427506))
        {
            return node.x() == YFP.O(-746484367);
        }
        if (name == YFP.O(-746493481) || name == YFP.O(-746493467) || name == YFP.O(-745880410) || name == YFP.O(-746493458) || name == YFP.O(-745882028))
        {
            return node.x() == YFP.O(-746496952);
        }
        if (name == YFP.O(-746345345) || name == YFP.O(-746493943))
        {
            return node.x() == YFP.O(-745955171);
        }
        if (name == YFP.O(-745852867))
        {
            return node.x() == YFP.O(-746484367) || node.x() == YFP.O(-745955171);
        }
        return false;
    }

    /// <summary>
    /// Maps a tag name to a fixed replacement, one comparison per pair in order. Names not in the
    /// table are returned unchanged.
    /// </summary>
    private static string AdjustSvgTagName(string name)
    {
        if (name == YFP.O(-746493477)) return YFP.O(-746492085);
        if (name == YFP.O(-746493494)) return YFP.O(-745954973);
        if (name == YFP.O(-746493511)) return YFP.O(-746492541);
        if (name == YFP.O(-746493528)) return YFP.O(-746492656);
        if (name == YFP.O(-746493537)) return YFP.O(-746492665);
        if (name == YFP.O(-746493576)) return YFP.O(-746492775);
        if (name == YFP.O(-746493590)) return YFP.O(-746492506);
        if (name == YFP.O(-746493628)) return YFP.O(-746492602);
        if (name == YFP.O(-746493554)) return YFP.O(-746492102);
        if (name == YFP.O(-746492166)) return YFP.O(-746492635);
        if (name == YFP.O(-746493681)) return YFP.O(-746492558);
        if (name == YFP.O(-746493668)) return YFP.O(-746492528);
        if (name == YFP.O(-746493663)) return YFP.O(-746492153);
        if (name == YFP.O(-746493642)) return YFP.O(-746492140);
        if (name == YFP.O(-746492223)) return YFP.O(-746492725);
        if (name == YFP.O(-746492203)) return YFP.O(-746492686);
        if (name == YFP.O(-746492227)) return YFP.O(-746493943);
        if (name == YFP.O(-746492247)) return YFP.O(-746492690);
        if (name == YFP.O(-746492288)) return YFP.O(-746492789);
        if (name == YFP.O(-746492333)) return YFP.O(-746492899);
        if (name == YFP.O(-746492351)) return YFP.O(-746492925);
        if (name == YFP.O(-746492289)) return YFP.O(-746492731);
        if (name == YFP.O(-746492307)) return YFP.O(-746492881);
        if (name == YFP.O(-746492373)) return YFP.O(-746492478);
        if (name == YFP.O(-746492391)) return YFP.O(-746492496);
        if (name == YFP.O(-746492361)) return YFP.O(-746492431);
        if (name == YFP.O(-746492379)) return YFP.O(-746492441);
        if (name == YFP.O(-746491935)) return YFP.O(-746492830);
        if (name == YFP.O(-746491943)) return YFP.O(-746492838);
        if (name == YFP.O(-746492048)) return YFP.O(-745954520);
        if (name == YFP.O(-746492005)) return YFP.O(-745954412);
        if (name == YFP.O(-746491986)) return YFP.O(-746492459);
        if (name == YFP.O(-746491983)) return YFP.O(-746492878);
        if (name == YFP.O(-746492401)) return YFP.O(-746492761);
        if (name == YFP.O(-746492051)) return YFP.O(-746492563);
        if (name == YFP.O(-746492090)) return YFP.O(-746492624);
        return name;
    }

    /// <summary>
    /// Returns the part after namespacePrefix when MN.t accepts namespacePrefix, name starts with
    /// it ordinally, and MN.t also accepts the remainder; otherwise returns name unchanged. Callers
    /// detect a prefixed name by comparing the result with the input.
    /// </summary>
    private string StripPrefix(string name)
    {
        if (MN.t(this.namespacePrefix) && name.StartsWith(this.namespacePrefix, System.StringComparison.Ordinal))
        {
            string localName = name.Substring(this.namespacePrefix.Length);
            if (MN.t(localName))
            {
                return localName;
            }
        }
        return name;
    }

    /// <summary>
    /// Calls attributes.n once with a fixed pair, working in place on the tag's collection before
    /// the element is created.
    /// </summary>
    private static void AdjustMathMlAttributes(OCm attributes)
    {
        attributes.n(YFP.O(-746491146), YFP.O(-746491166));
    }

    /// <summary>
    /// Applies a fixed series of attributes.n pairs in place on the tag's collection before the
    /// element is created.
    /// </summary>
    private static void AdjustSvgAttributes(OCm attributes)
    {
        attributes.n(YFP.O(-746491170), YFP.O(-746491190));
        attributes.n(YFP.O(-746491226), YFP.O(-746491246));
        attributes.n(YFP.O(-746491250), YFP.O(-746491270));
        attributes.n(YFP.O(-746491306), YFP.O(-746491328));
        attributes.n(YFP.O(-746491342), YFP.O(-746491359));
        attributes.n(YFP.O(-746491376), YFP.O(-746491380));
        attributes.n(YFP.O(-746490888), YFP.O(-746490928));
        attributes.n(YFP.O(-746490936), YFP.O(-746490969));
        attributes.n(YFP.O(-746490978), YFP.O(-746491020));
        attributes.n(YFP.O(-746491038), YFP.O(-746491055));
        attributes.n(YFP.O(-746491072), YFP.O(-746491104));
        attributes.n(YFP.O(-746491136), YFP.O(-746491664));
        attributes.n(YFP.O(-746491680), YFP.O(-746491694));
        attributes.n(YFP.O(-746493528), YFP.O(-746492656));
        attributes.n(YFP.O(-746491700), YFP.O(-745954512));
        attributes.n(YFP.O(-746491740), YFP.O(-745954431));
        attributes.n(YFP.O(-746491760), YFP.O(-746491773));
        attributes.n(YFP.O(-746491778), YFP.O(-746491819));
        attributes.n(YFP.O(-746491828), YFP.O(-746491844));
        attributes.n(YFP.O(-746491860), YFP.O(-746491875));
        attributes.n(YFP.O(-746491890), YFP.O(-746491395));
        attributes.n(YFP.O(-746491412), YFP.O(-746491425));
        attributes.n(YFP.O(-746491446), YFP.O(-746491486));
        attributes.n(YFP.O(-746491494), YFP.O(-746491531));
        attributes.n(YFP.O(-746491552), YFP.O(-746491566));
        attributes.n(YFP.O(-746491572), YFP.O(-746491586));
        attributes.n(YFP.O(-746491608), YFP.O(-746491641));
        attributes.n(YFP.O(-746490114), YFP.O(-746490130));
        attributes.n(YFP.O(-746490146), YFP.O(-746490161));
        attributes.n(YFP.O(-746490184), YFP.O(-746490199));
        attributes.n(YFP.O(-746490214), YFP.O(-745954795));
        attributes.n(YFP.O(-746490244), YFP.O(-745954801));
        attributes.n(YFP.O(-746490261), YFP.O(-745954739));
        attributes.n(YFP.O(-746490298), YFP.O(-746490314));
        attributes.n(YFP.O(-746490330), YFP.O(-746490346));
        attributes.n(YFP.O(-746490362), YFP.O(-746489866));
        attributes.n(YFP.O(-746489882), YFP.O(-746489902));
        attributes.n(YFP.O(-746489906), YFP.O(-746489952));
        attributes.n(YFP.O(-746489958), YFP.O(-746489993));
        attributes.n(YFP.O(-746490004), YFP.O(-746490025));
        attributes.n(YFP.O(-746490022), YFP.O(-746490035));
        attributes.n(YFP.O(-746490064), YFP.O(-746490078));
        attributes.n(YFP.O(-746490084), YFP.O(-746490100));
        attributes.n(YFP.O(-746490628), YFP.O(-746490667));
        attributes.n(YFP.O(-746490674), YFP.O(-746490715));
        attributes.n(YFP.O(-746490724), YFP.O(-746490741));
        attributes.n(YFP.O(-746490782), YFP.O(-746490791));
        attributes.n(YFP.O(-746490832), YFP.O(-745954435));
        attributes.n(YFP.O(-746490845), YFP.O(-746490851));
        attributes.n(YFP.O(-746490865), YFP.O(-746490374));
        attributes.n(YFP.O(-746490411), YFP.O(-746490425));
        attributes.n(YFP.O(-746490447), YFP.O(-746490452));
        attributes.n(YFP.O(-746490465), YFP.O(-746490508));
        attributes.n(YFP.O(-746490527), YFP.O(-746490541));
        attributes.n(YFP.O(-746490547), YFP.O(-746490573));
        attributes.n(YFP.O(-746490591), YFP.O(-746490601));
        attributes.n(YFP.O(-746490619), YFP.O(-746489098));
        attributes.n(YFP.O(-746489113), YFP.O(-745955306));
        attributes.n(YFP.O(-746489131), YFP.O(-746489146));
        attributes.n(YFP.O(-746489161), YFP.O(-746489170));
        attributes.n(YFP.O(-746489211), YFP.O(-746489220));
        attributes.n(YFP.O(-746489237), YFP.O(-746489276));
    }

    /// <summary>
    /// True when any of three keys is present. ProcessForeignStartTag uses it to decide whether a
    /// -745852918 tag leaves foreign content.
    /// </summary>
    private static bool HasFontBreakoutAttribute(OCm attributes)
    {
        return attributes[YFP.O(-745882741)] != null || attributes[YFP.O(-746487056)] != null || attributes[YFP.O(-745995442)] != null;
    }
}
