/*
 * Tracks the open elements of a token walk as a list used as a stack, with the top record at the
 * end. Parallel stacks for text state, formatting state, display, position, spacing and counter
 * scope are pushed and popped with it. z resolves a token's properties through the cascade and
 * pushes a record, and A pops it. B, C and D open and close a synthetic wrapper record, suspending
 * and later restoring the token or level that B closed. W swaps the level record above the current
 * element. The constructor merges style rules once, per selector and per style identifier, so X
 * and y are plain lookups afterwards.
 */
using System.Collections.Generic;
using ZenbeMex;
using System;

internal sealed class OLa
{
    /// <summary>
    /// Assigned once through SetListHandler in the constructor; PushElement calls its k and
    /// PopElement calls its l for every record whose token's xOa1RIm() is false.
    /// </summary>
    private BIa listHandler;
    private readonly IList<NLa> styleRules;
    private readonly IList<eLa> fontFaceRules;
    private readonly string rootStyle;
    private readonly string bodyStyle;
    private readonly sLa cascade;
    private readonly pNa blockClassifier;
    private readonly TMa stateTracker;
    private readonly yMa propertyAdjuster;
    private readonly WIa propertyResolver;
    /// <summary>
    /// Acts as a stack: the last entry is the current record (GetElement(0)) and the one before it
    /// is the parent (GetElement(1)).
    /// </summary>
    private readonly List<rNa> elements;
    private readonly Stack<SLa> textStates;
    private readonly Stack<THa> formattingStates;
    private readonly EGa displayStates;
    private readonly nf spacingStack;
    private readonly SOa positionStates;
    private readonly eJa counterScope;
    /// <summary>
    /// Indexed by the integer value of StyleIdentifier and filled by InitializeStyleProperties;
    /// slot 0 holds the bag built from rootStyle and bodyStyle.
    /// </summary>
    private readonly sf<gJa> stylePropertiesById = new sf<gJa>();
    /// <summary>
    /// Set by B or C when they push the synthetic wrapper, and cleared by D; it keeps B and C from
    /// opening a second wrapper and lets D ignore calls when none is open.
    /// </summary>
    private bool isImplicitBlockOpen;
    /// <summary>
    /// The token B popped to open the wrapper, which D pushes again through z; null when nothing
    /// was popped.
    /// </summary>
    private yOa suspendedToken;
    /// <summary>
    /// The level B cleared through W(0), which D restores through W; it is used only when
    /// suspendedToken is null.
    /// </summary>
    private sNa suspendedLevel;
    private readonly bool legacyMode;
    private readonly bool allowNumberSuppression;
    /// <summary>
    /// Merged and resolved properties keyed by the selector string from yHa1RIg, built once by
    /// BuildSelectorProperties.
    /// </summary>
    private readonly Dictionary<string, gJa> propertiesBySelector = new Dictionary<string, gJa>();

    internal OLa(IList<NLa> styleRules, IList<eLa> fontFaceRules, string rootStyle, string bodyStyle, sLa cascade, pNa blockClassifier, TMa stateTracker, yMa propertyAdjuster, WIa propertyResolver, BIa listHandler, bool legacyMode, bool allowNumberSuppression)
    {
        this.styleRules = styleRules;
        this.fontFaceRules = fontFaceRules;
        this.rootStyle = rootStyle;
        this.bodyStyle = bodyStyle;
        this.cascade = cascade;
        this.blockClassifier = blockClassifier;
        this.stateTracker = stateTracker;
        this.propertyAdjuster = propertyAdjuster;
        this.propertyResolver = propertyResolver;
        this.SetListHandler(listHandler);
        this.elements = new List<rNa>();
        this.textStates = new Stack<SLa>();
        this.formattingStates = new Stack<THa>();
        this.displayStates = new EGa();
        this.spacingStack = new nf();
        this.positionStates = new SOa();
        this.counterScope = new eJa();
        this.legacyMode = legacyMode;
        this.allowNumberSuppression = allowNumberSuppression;
        // BuildSelectorProperties must run before InitializeStyleProperties, because the heading
        // defaults there read merged selector bags through X.
        this.BuildSelectorProperties();
        this.InitializeStyleProperties();
    }

    /// <summary>
    /// Plain array read of the bag stored by InitializeStyleProperties; the slot for id must
    /// already have been filled.
    /// </summary>
    internal gJa y(StyleIdentifier id)
    {
        return this.stylePropertiesById[(int)id];
    }

    /// <summary>
    /// Pushes token onto the cascade, reads the resulting bag and wraps it with the cascade's level
    /// 1 and level 2 bags in a new record. For one specific tag it first layers in cell properties
    /// and an inherited property. Because FindInheritedProperty runs before PushElement, it walks
    /// the ancestors of this token. When isEndElement is true, the counter reset runs after
    /// PushElement's counterScope.c() call, so it acts on the scope opened for this record.
    /// </summary>
    internal void z(yOa token, bool isEndElement)
    {
        token.xOa1RIm();
        this.cascade.j(token);
        gJa text = this.cascade.n();
        if (token.xOa1RIj() == iEb.i(-612903229))
        {
            text = this.ApplyTableCellProperties(token, text);
            text = this.ApplyInheritedProperty(token, text);
        }
        MOa log = new MOa(token, text, this.cascade.p((sNa)1), this.cascade.p((sNa)2));
        this.PushElement(log);
        if (isEndElement)
        {
            this.ApplyCounterReset(text);
        }
    }

    /// <summary>
    /// W(0) pops a level record only if one is on top, so A removes either one record or two, and
    /// the element's cascade entry is popped with it.
    /// </summary>
    internal void A()
    {
        this.W((sNa)0, false);
        this.PopElement();
    }

    /// <summary>
    /// Requires a non-empty stack, because qa reads the top record. If the top is inline and its c
    /// flag is clear, B clears the way before pushing the wrapper. At level 0 it saves the token
    /// and pops it; otherwise it saves the level and clears it with W(0). D later undoes both.
    /// </summary>
    internal void B()
    {
        if (this.isImplicitBlockOpen)
        {
            return;
        }
        if (!this.qa().xOa1RIm())
        {
            if (!this.IsInlineInBlock())
            {
                this.suspendedToken = null;
                this.suspendedLevel = (sNa)0;
                if (this.IsInlineWithoutBlock())
                {
                    if ((int)this.GetCurrentLevel() == 0)
                    {
                        this.suspendedToken = this.qa();
                        this.A();
                    }
                    else
                    {
                        this.suspendedLevel = this.GetCurrentLevel();
                        this.W((sNa)0, false);
                    }
                }
                // Pushed through z, so the wrapper gets its own cascade entry and its own parallel
                // state like any other element.
                yOa yOa = new APa(iEb.i(-612983770), true);
                this.z(yOa, false);
                this.isImplicitBlockOpen = true;
            }
        }
    }

    /// <summary>
    /// Same guards as B, but C never pops anything. It pushes its wrapper only when the top is not
    /// an inline element with a clear c flag, and it clears any suspension left from earlier.
    /// </summary>
    internal void C()
    {
        if (this.isImplicitBlockOpen)
        {
            return;
        }
        if (!this.qa().xOa1RIm())
        {
            if (!this.IsInlineWithoutBlock())
            {
                // Uses the same tag string as the level records pushed by W and the record tested
                // in ApplyTableCellProperties.
                yOa yOa = new APa(iEb.i(-612903363), true);
                this.z(yOa, false);
                this.isImplicitBlockOpen = true;
                this.suspendedToken = null;
                this.suspendedLevel = (sNa)0;
            }
        }
    }

    /// <summary>
    /// Pops the wrapper, then restores what B suspended. A saved token goes back through z, so its
    /// properties are resolved again from the cascade. A saved level goes back through W without a
    /// counter restart. All three fields are reset afterwards, so a second D does nothing.
    /// </summary>
    internal void D()
    {
        if (!this.isImplicitBlockOpen)
        {
            return;
        }
        this.A();
        if (this.suspendedToken != null)
        {
            this.z(this.suspendedToken, false);
        }
        else if ((int)this.suspendedLevel != 0)
        {
            this.W(this.suspendedLevel, false);
        }
        this.isImplicitBlockOpen = false;
        this.suspendedToken = null;
        this.suspendedLevel = (sNa)0;
    }

    /// <summary>
    /// Reads one property from the current level 0 bag; an empty string yields (VOa)0, and any
    /// other value is converted by lMa.s.
    /// </summary>
    internal VOa I()
    {
        string field = this.ia().k(iEb.i(-612476192));
        if (!(field != String.Empty))
        {
            return (VOa)0;
        }
        return lMa.s(field);
    }

    /// <summary>
    /// Tests the d value that PushElement copied from this record's bag, or from its nearest
    /// ancestor with the c flag set.
    /// </summary>
    internal bool J()
    {
        return this.ra().d == (rJa)2;
    }

    internal Wc T()
    {
        return new Wc(this.spacingStack.P());
    }

    /// <summary>
    /// K, L and M read the same property and test it against different MIa values; each returns
    /// false when the property is absent.
    /// </summary>
    internal bool K()
    {
        UIa uIa = this.ia()[iEb.i(-612898640)];
        return uIa != null && uIa.f().h(MIa.Ya);
    }

    internal bool L()
    {
        UIa uIa = this.ia()[iEb.i(-612898640)];
        return uIa != null && uIa.f().h(MIa.Oa);
    }

    internal bool M()
    {
        UIa uIa = this.ia()[iEb.i(-612898640)];
        return uIa != null && uIa.f().h(MIa.Na);
    }

    internal bool N()
    {
        return this.ra().c;
    }

    /// <summary>
    /// Reports the parent record's c flag, and false when the stack has fewer than two records.
    /// </summary>
    internal bool O()
    {
        rNa rNa = this.GetElement(1);
        return rNa != null && rNa.c;
    }

    /// <summary>
    /// Falls back to (uJa)15 when there is no parent; PushElement also passes 15 to the list
    /// handler when the stack is empty, and it forces state 2 for a record whose g is 15.
    /// </summary>
    internal uJa U()
    {
        rNa rNa = this.GetElement(1);
        if (rNa == null)
        {
            return (uJa)15;
        }
        return rNa.g;
    }

    /// <summary>
    /// Replaces the level record on top of the current element. An existing level record is popped
    /// first, then a new one is pushed only when the requested level's bag has a property that
    /// EOa.b turns into a non-null value. The push is undone at once when the new record's f comes
    /// out as 2. Example: W(0) on a plain element pops nothing and returns true; W(1) with the
    /// property absent pushes nothing and returns false.
    /// </summary>
    internal bool W(sNa level, bool restartListAtOverride)
    {
        if ((int)this.GetCurrentLevel() != 0)
        {
            this.PopElement();
        }
        // Captured after the pop, so rNa is the element itself, and its h flag is the one set when
        // the counter is restarted.
        rNa rNa = this.ra();
        if ((int)level != 0)
        {
            gJa nextElementText = this.ra().p(level);
            UIa uIa = nextElementText[iEb.i(-612898260)];
            EOa eOa = ((uIa != null) ? EOa.b(uIa.f()) : null);
            if (eOa != null)
            {
                yOa yOa = new APa(iEb.i(-612903363), true);
                LOa iI = new LOa(yOa, nextElementText, level, eOa);
                this.PushElement(iI);
                if (this.na() == (qNa)2)
                {
                    this.PopElement();
                }
                else if (restartListAtOverride)
                {
                    this.ApplyCounterReset(nextElementText);
                    rNa.h = true;
                }
            }
        }
        // The return value tells the caller whether the requested level is really on top after the
        // undo cases above.
        return this.GetCurrentLevel() == level;
    }

    /// <summary>
    /// Returns null for an unknown selector rather than throwing.
    /// </summary>
    internal gJa X(yHa key)
    {
        string text = key.yHa1RIg();
        if (this.propertiesBySelector.ContainsKey(text))
        {
            return this.propertiesBySelector[text];
        }
        return null;
    }

    /// <summary>
    /// Y, Z and da share one pattern: if the top record's rNa1RIo() is non-null, they combine it
    /// with the counter scope and the parent record's token. Otherwise they fall back to an empty
    /// string, 0 or null.
    /// </summary>
    internal string Y()
    {
        EOa rNa1RIo = this.ra().rNa1RIo();
        if (rNa1RIo != null)
        {
            yOa xOa1RIa = this.GetElement(1).a;
            return MMa.d(rNa1RIo, this.counterScope, xOa1RIa);
        }
        return String.Empty;
    }

    internal int Z()
    {
        EOa rNa1RIo = this.ra().rNa1RIo();
        if (rNa1RIo != null)
        {
            yOa xOa1RIa = this.GetElement(1).a;
            return LMa.d(rNa1RIo, this.counterScope, xOa1RIa);
        }
        return 0;
    }

    internal IMa da(int startIndex, int count)
    {
        EOa rNa1RIo = this.ra().rNa1RIo();
        if (rNa1RIo != null)
        {
            yOa xOa1RIa = this.GetElement(1).a;
            return KMa.h(rNa1RIo, this.counterScope, xOa1RIa, startIndex, count);
        }
        return null;
    }

    internal int ea(string value)
    {
        return this.counterScope.g(value);
    }

    /// <summary>
    /// Starts at Count - 2, so the top record is skipped and the nearest ancestor with a size from
    /// ApplyMinimumSize wins. Example: with three records, it checks index 1 and then index 0.
    /// </summary>
    internal Kca fa()
    {
        for (int i = this.elements.Count - 2; i >= 0; i--)
        {
            rNa rNa = this.elements[i];
            if (rNa.i != null)
            {
                return rNa.i;
            }
        }
        return null;
    }

    internal IEnumerable<NLa> ga()
    {
        return this.styleRules;
    }

    internal IList<yHa> ha()
    {
        return this.cascade.q();
    }

    internal bool P()
    {
        return this.elements.Count == 0;
    }

    /// <summary>
    /// ia and ja return the top record's bag for level 0 and level 1; both need a non-empty stack.
    /// </summary>
    internal gJa ia()
    {
        return this.ra().p((sNa)0);
    }

    internal gJa ja()
    {
        return this.ra().p((sNa)1);
    }

    internal Sab la()
    {
        return this.stateTracker.o();
    }

    internal Sab ma()
    {
        return this.stateTracker.p();
    }

    /// <summary>
    /// The f value computed in PushElement; W reads it right after pushing a level record to decide
    /// whether to undo the push.
    /// </summary>
    internal qNa na()
    {
        return this.ra().f;
    }

    internal BIa oa()
    {
        return this.listHandler;
    }

    private void SetListHandler(BIa value)
    {
        this.listHandler = value;
    }

    internal yOa qa()
    {
        return this.ra().a;
    }

    internal bool Q()
    {
        return this.ra().h;
    }

    /// <summary>
    /// Returns null on an empty stack, so callers that dereference it need at least one open
    /// record.
    /// </summary>
    internal rNa ra()
    {
        return this.GetElement(0);
    }

    internal uJa V()
    {
        return this.ra().g;
    }

    /// <summary>
    /// ta and ua use Stack.Peek, which throws InvalidOperationException when no record is open.
    /// </summary>
    internal SLa ta()
    {
        return this.textStates.Peek();
    }

    internal THa ua()
    {
        return this.formattingStates.Peek();
    }

    internal DMa va()
    {
        return this.displayStates.e();
    }

    internal pMa wa()
    {
        return this.positionStates.c();
    }

    internal int aa()
    {
        return this.stateTracker.l();
    }

    internal int ba()
    {
        return this.stateTracker.m();
    }

    internal int ca()
    {
        return this.stateTracker.n();
    }

    /// <summary>
    /// Fills stylePropertiesById in three passes. Rules that map to a non-Nil identifier come
    /// first, and a later rule with the same identifier overwrites an earlier one. Next, heading
    /// slots that are still empty get computed defaults. Last, slot 0 is set from rootStyle and
    /// bodyStyle if it is still empty.
    /// </summary>
    private void InitializeStyleProperties()
    {
        foreach (NLa item in (IEnumerable<NLa>)this.styleRules)
        {
            UIa uIa = item.d()[iEb.i(-612481986)];
            if (uIa != null)
            {
                StyleIdentifier styleIdentifier = lMa.t(uIa.f());
                if (styleIdentifier != StyleIdentifier.Nil)
                {
                    this.stylePropertiesById[(int)styleIdentifier] = this.propertyResolver.b(item.d());
                }
            }
        }
        // Runs from Heading1 up to numeric value 6 and skips any slot the first pass already set,
        // so rule-defined styles take precedence.
        for (StyleIdentifier styleIdentifier2 = StyleIdentifier.Heading1; (int)styleIdentifier2 <= 6; styleIdentifier2 = (StyleIdentifier)((int)styleIdentifier2 + 1))
        {
            if (this.stylePropertiesById.s((int)styleIdentifier2))
            {
                continue;
            }
            hJa hJa = new hJa();
            // The defaults from the formatted string go in first; the merged selector bag for the
            // prefixed key, when present, is layered on after them.
            gJa beforeText = this.ResolveProperties(string.Format(iEb.i(-612482011), (int)styleIdentifier2));
            hJa.j(beforeText);
            string text = iEb.i(-612983578) + Tf.x((int)styleIdentifier2);
            gJa gJa = this.X(yHa.b(text));
            if (gJa != null)
            {
                hJa.j(gJa);
            }
            this.stylePropertiesById[(int)styleIdentifier2] = hJa.r();
        }
        if (!this.stylePropertiesById.s(0))
        {
            // A synthetic root token and a child token carry the two style strings through the
            // cascade, so the body inherits from the root exactly as real elements would.
            zOa zOa = zOa.g(iEb.i(-612972112));
            zOa.i(iEb.i(-612898203), this.rootStyle);
            this.cascade.j(zOa);
            zOa zOa2 = zOa.h(iEb.i(-612898689), zOa);
            zOa2.i(iEb.i(-612898203), this.bodyStyle);
            this.cascade.j(zOa2);
            gJa gJa2 = this.cascade.n();
            hJa hJa2 = new hJa(gJa2);
            // One property is removed from the combined bag before it is stored as the default.
            hJa2.l(iEb.i(-612903456));
            this.stylePropertiesById[0] = hJa2.r();
            // The two m calls match the two j calls above, which leaves the cascade balanced for
            // the real walk.
            this.cascade.m();
            this.cascade.m();
        }
    }

    /// <summary>
    /// Computes the record's flags before adding it, then adds it and pushes all parallel state.
    /// FindBlockParent and the list handler must run before the Add, because they treat the current
    /// top as the parent. The spacing, text, formatting, display, position and counter pushes must
    /// run after it, because they read ra() as the new record.
    /// </summary>
    private void PushElement(rNa level)
    {
        yOa xOa = level.a;
        level.h = xOa.xOa1RIb() != null || xOa.xOa1RIi().Length > 0;
        // The c flag is also forced for the same tag string as the body token built in
        // InitializeStyleProperties.
        level.c = this.blockClassifier.c(xOa, level.k()) || xOa.xOa1RIj() == iEb.i(-612898689);
        level.g = this.blockClassifier.d(level.k());
        level.b = this.FindBlockParent();
        // d comes from the record's own bag when c is set, and otherwise from the nearest ancestor
        // with c set. With neither, d keeps its prior value.
        if (level.c)
        {
            level.d = lMa.c(level.k());
        }
        else if (level.b != null)
        {
            level.d = lMa.c(level.b.k());
        }
        level.e = lMa.c(level.k());
        bool flag = this.allowNumberSuppression && lMa.B(level.a.xOa1RIj(), level.k(), this.legacyMode);
        if (!xOa.xOa1RIm())
        {
            // P() is checked before the Add, so ra() here is still the parent; with no parent, 15
            // is passed.
            uJa listPartShouldSuppressNumberByLevelOverride = (this.P() ? ((uJa)15) : this.ra().g);
            this.oa().k(level.a, level.k(), level.g, listPartShouldSuppressNumberByLevelOverride, flag);
        }
        // State 2 is inherited and cannot be left by descendants: a record inherits 2 from its
        // parent or gets it when g is 15. Only otherwise can the property below set 1 or 0.
        // Example: parent f 0 and own g 15 give 2; a parent f of 2 gives 2 whatever the property
        // says.
        qNa qNa = ((this.elements.Count != 0) ? this.na() : ((qNa)0));
        if (qNa != (qNa)2 && level.g == (uJa)15)
        {
            qNa = (qNa)2;
        }
        if (qNa != (qNa)2)
        {
            UIa uIa = level.k()[iEb.i(-613410467)];
            if (uIa != null)
            {
                if (uIa.f().h(MIa.nb) || uIa.f().h(MIa.Ka))
                {
                    qNa = (qNa)1;
                }
                else if (uIa.f().h(MIa.va))
                {
                    qNa = (qNa)0;
                }
            }
        }
        level.f = qNa;
        OLa.ApplyMinimumSize(level);
        this.stateTracker.g(xOa, level.k());
        this.elements.Add(level);
        this.UpdateSpacing(this.ra(), swapOrderSpacingNumber: true);
        this.PushTextState();
        this.PushFormattingState(flag);
        this.displayStates.c(this.ra());
        this.positionStates.d(level);
        this.counterScope.c();
    }

    /// <summary>
    /// Takes the larger value of each pair of properties and stores a Kca only when Fs.k is false
    /// for both maxima. Example: values 10 and 12 give 12 for the first dimension.
    /// </summary>
    private static void ApplyMinimumSize(rNa level)
    {
        double val = level.k().g(iEb.i(-612939506));
        double val2 = level.k().g(iEb.i(-612476429));
        double val3 = level.k().g(iEb.i(-612939402));
        double val4 = level.k().g(iEb.i(-612476544));
        double num = Math.Max(val2, val);
        double num2 = Math.Max(val4, val3);
        if (!Fs.k(num) && !Fs.k(num2))
        {
            level.i = new Kca(num, num2);
        }
    }

    /// <summary>
    /// Mirrors PushElement in reverse and needs a non-empty stack. Spacing is updated while the
    /// record is still on top, so it sees the same record as the push did.
    /// </summary>
    private void PopElement()
    {
        if (!this.qa().xOa1RIm())
        {
            this.oa().l();
        }
        this.UpdateSpacing(this.ra(), swapOrderSpacingNumber: false);
        // Only element records pushed through z have a cascade entry; level records from W never
        // push one, so popping them must leave the cascade alone.
        if ((int)this.GetCurrentLevel() == 0)
        {
            this.cascade.m();
        }
        this.elements.RemoveAt(this.elements.Count - 1);
        this.stateTracker.f();
        this.textStates.Pop();
        this.formattingStates.Pop();
        this.displayStates.b();
        this.positionStates.b();
        this.counterScope.d();
    }

    /// <summary>
    /// Steps past the top record when it has one tag and its token's yOa1RIa() is true. Then, if
    /// the record reached is a W level record and its property matches MIa.ec, that property and
    /// five more are copied from it into a copy of gText. In every other case gText is returned
    /// unchanged.
    /// </summary>
    private gJa ApplyTableCellProperties(yOa pTagInfo, gJa gText)
    {
        gJa result = gText;
        rNa rNa = this.GetElement(0);
        if (rNa != null && rNa.a.xOa1RIj() == iEb.i(-612983666) && rNa.a.yOa1RIa())
        {
            rNa = this.GetElement(1);
        }
        if (rNa != null && rNa.a.xOa1RIj() == iEb.i(-612903363) && rNa.a.yOa1RIa())
        {
            UIa uIa = rNa.k()[iEb.i(-612898478)];
            if (uIa != null && uIa.f().h(MIa.ec))
            {
                hJa hJa = new hJa(gText);
                hJa.f(uIa);
                hJa.f(rNa.k()[iEb.i(-612903354)]);
                hJa.f(rNa.k()[iEb.i(-612474955)]);
                hJa.f(rNa.k()[iEb.i(-612475000)]);
                hJa.f(rNa.k()[iEb.i(-612474911)]);
                hJa.f(rNa.k()[iEb.i(-612903640)]);
                result = hJa.r();
            }
        }
        return result;
    }

    private bool IsInlineWithoutBlock()
    {
        if (OLa.IsInlineElement(this.qa()))
        {
            return !this.N();
        }
        return false;
    }

    private bool IsInlineInBlock()
    {
        if (OLa.IsInlineElement(this.qa()))
        {
            return this.N();
        }
        return false;
    }

    /// <summary>
    /// Returns true only for a fixed set of tag names. It dispatches on the length and then on one
    /// character, so at most one full string comparison runs. The one-character group accepts six
    /// letters with no comparison at all. A null name or an unlisted length returns false. A new
    /// name must go into its length group under a character not already used there.
    /// </summary>
    private static bool IsInlineElement(yOa xmlToken)
    {
        string text = xmlToken.xOa1RIj();
        if (text != null)
        {
            switch (text.Length)
            {
                case 3:
                    switch (text[2])
                    {
                        case 'b':
                            if (text == iEb.i(-612482040))
                            {
                                break;
                            }
                            return false;
                        case 'e':
                            if (text == iEb.i(-612898654))
                            {
                                break;
                            }
                            return false;
                        case 'g':
                            if (text == iEb.i(-612482018))
                            {
                                break;
                            }
                            return false;
                        case 'p':
                            if (text == iEb.i(-612482046))
                            {
                                break;
                            }
                            return false;
                        case 'v':
                            if (text == iEb.i(-612903187))
                            {
                                break;
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case 2:
                    switch (text[1])
                    {
                        case '1':
                            if (text == iEb.i(-612481924))
                            {
                                break;
                            }
                            return false;
                        case '2':
                            if (text == iEb.i(-612481929))
                            {
                                break;
                            }
                            return false;
                        case '3':
                            if (text == iEb.i(-612481938))
                            {
                                break;
                            }
                            return false;
                        case '4':
                            if (text == iEb.i(-612481959))
                            {
                                break;
                            }
                            return false;
                        case '5':
                            if (text == iEb.i(-612481968))
                            {
                                break;
                            }
                            return false;
                        case '6':
                            if (text == iEb.i(-612481973))
                            {
                                break;
                            }
                            return false;
                        case 'i':
                            if (text == iEb.i(-612478897))
                            {
                                break;
                            }
                            return false;
                        case 'm':
                            if (text == iEb.i(-613294587))
                            {
                                break;
                            }
                            return false;
                        case 't':
                            if (text == iEb.i(-612974688))
                            {
                                break;
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case 1:
                    switch (text[0])
                    {
                        case 'a':
                        case 'b':
                        case 'i':
                        case 'p':
                        case 's':
                        case 'u':
                            break;
                        default:
                            return false;
                    }
                    break;
                case 6:
                    switch (text[3])
                    {
                        case 'i':
                            if (text == iEb.i(-613353181))
                            {
                                break;
                            }
                            return false;
                        case 'o':
                            if (text == iEb.i(-612481982))
                            {
                                break;
                            }
                            return false;
                        case 't':
                            if (text == iEb.i(-613115580))
                            {
                                break;
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case 4:
                    switch (text[0])
                    {
                        case 'f':
                            if (text == iEb.i(-613124610))
                            {
                                break;
                            }
                            return false;
                        case 's':
                            if (text == iEb.i(-612903363))
                            {
                                break;
                            }
                            return false;
                        default:
                            return false;
                    }
                    break;
                case 10:
                    if (!(text == iEb.i(-612482127)))
                    {
                        return false;
                    }
                    break;
                case 5:
                    if (!(text == iEb.i(-613120482)))
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Because each record stores the nearest ancestor with c set, b is always either such an
    /// ancestor or null, and looking at the top record alone is enough.
    /// </summary>
    private rNa FindBlockParent()
    {
        rNa result = null;
        if (this.elements.Count > 0)
        {
            rNa rNa = this.elements[this.elements.Count - 1];
            result = (rNa.c ? rNa : rNa.b);
        }
        return result;
    }

    /// <summary>
    /// A new SLa is created only for the first record or when the record's bag has its own value
    /// for the property also used by ApplyInheritedProperty; otherwise the parent's state is the
    /// starting point. Either way it is derived with d from the record's bag.
    /// </summary>
    private void PushTextState()
    {
        SLa item = ((this.textStates.Count > 0 && this.ra().k()[iEb.i(-613136002)] == null) ? this.textStates.Peek() : new SLa());
        item = item.d(this.ra().k(), this.legacyMode);
        this.textStates.Push(item);
    }

    /// <summary>
    /// Exactly one entry is pushed on every path, which keeps this stack the same depth as
    /// elements. When c is set or number suppression applies, a fresh THa.q() is pushed. Otherwise
    /// the parent's state is reused when THa.p(...).J() is true.
    /// </summary>
    private void PushFormattingState(bool listPartShouldSuppressNumberByLevelOverride)
    {
        if (this.ra().c || listPartShouldSuppressNumberByLevelOverride)
        {
            this.formattingStates.Push(THa.q());
            return;
        }
        THa tHa = THa.p(this.ra().k());
        if (tHa.J() && this.formattingStates.Count > 0)
        {
            tHa = this.formattingStates.Peek();
        }
        this.formattingStates.Push(tHa);
    }

    /// <summary>
    /// Offset 0 is the top and 1 the parent; out-of-range offsets return null. Example: with 3
    /// records, offset 1 maps to index 1 and offset 3 to null.
    /// </summary>
    private rNa GetElement(int offset)
    {
        int num = this.elements.Count - offset - 1;
        if (num < 0 || num >= this.elements.Count)
        {
            return null;
        }
        return this.elements[num];
    }

    /// <summary>
    /// Acts only when lMa.e returns 1. On push it pushes 1 when e is 2 and 0 otherwise; on pop it
    /// passes R() - 1 to m. The same record's bag and c flag are given on both calls, so each push
    /// is matched by a pop as long as lMa.e answers the same for the same inputs.
    /// </summary>
    private void UpdateSpacing(rNa term, bool swapOrderSpacingNumber)
    {
        eMa eMa = lMa.e(term.k(), term.c);
        if (eMa == (eMa)1)
        {
            if (swapOrderSpacingNumber)
            {
                if (term.e == (rJa)2)
                {
                    this.spacingStack.i(1);
                }
                else
                {
                    this.spacingStack.i(0);
                }
            }
            else
            {
                this.spacingStack.m(this.spacingStack.R() - 1);
            }
        }
    }

    private void ApplyCounterReset(gJa gText)
    {
        bJa bJa = bJa.c(gText);
        bJa.d(this.counterScope);
    }

    /// <summary>
    /// An empty stack counts as level 0, which lets W and A run their checks without special cases.
    /// </summary>
    private sNa GetCurrentLevel()
    {
        rNa rNa = this.GetElement(0);
        if (rNa == null)
        {
            return (sNa)0;
        }
        return rNa.rNa1RIn();
    }

    /// <summary>
    /// Returns gJa.bry when no record is open or no font-face rule matches the current font. A
    /// single match, or a font for which VO.d is false, resolves the first match. Otherwise matches
    /// for which c().c() is false are merged first, and the rest are applied after them.
    /// </summary>
    internal gJa ka()
    {
        if (this.P())
        {
            return gJa.bry;
        }
        string font = this.ia().k(iEb.i(-613115623));
        List<eLa> list = new List<eLa>();
        foreach (eLa item in (IEnumerable<eLa>)this.fontFaceRules)
        {
            if (item.c().b(font))
            {
                list.Add(item);
            }
        }
        if (list.Count == 0)
        {
            return gJa.bry;
        }
        if (!VO.d(font) || list.Count == 1)
        {
            return this.propertyResolver.b(list[0].d());
        }
        hJa hJa = new hJa();
        hJa hJa2 = new hJa();
        foreach (eLa item2 in list)
        {
            if (item2.c().c())
            {
                hJa2.j(item2.d());
            }
            else
            {
                hJa.j(item2.d());
            }
        }
        hJa.j(hJa2.r());
        return this.propertyResolver.b(hJa.r());
    }

    /// <summary>
    /// Reads one property from the parent record's bag, or returns null when fewer than two records
    /// are open.
    /// </summary>
    internal UIa Ha()
    {
        if (this.elements.Count <= 1)
        {
            return null;
        }
        return this.elements[this.elements.Count - 2].k()[iEb.i(-612476175)];
    }

    /// <summary>
    /// Builds a synthetic token from the string and runs it through the property adjuster and then
    /// the resolver.
    /// </summary>
    private gJa ResolveProperties(string defaultProperties)
    {
        yOa pTagInfo = new zOa(defaultProperties);
        gJa adjustedCharacterPropertyBag = this.propertyAdjuster.g(pTagInfo);
        return this.propertyResolver.b(adjustedCharacterPropertyBag);
    }

    /// <summary>
    /// Merges the properties of every rule into one builder per selector string, in rule order, and
    /// then resolves each merged bag. Example: rule R1 with selectors A and B plus rule R2 with A
    /// give A = R1 then R2 and B = R1. The Clear makes a second call rebuild the map rather than
    /// add duplicate keys.
    /// </summary>
    private void BuildSelectorProperties()
    {
        Dictionary<string, hJa> dictionary = new Dictionary<string, hJa>();
        foreach (NLa item in (IEnumerable<NLa>)this.styleRules)
        {
            foreach (yHa key in item.c())
            {
                string text = key.yHa1RIg();
                if (!dictionary.TryGetValue(text, out hJa builder))
                {
                    builder = new hJa();
                    dictionary.Add(text, builder);
                }
                builder.k(item.d());
            }
        }
        this.propertiesBySelector.Clear();
        foreach (KeyValuePair<string, hJa> item2 in dictionary)
        {
            string key2 = item2.Key;
            hJa value = item2.Value;
            gJa bag = value.r();
            bag = this.propertyResolver.b(bag);
            this.propertiesBySelector.Add(key2, bag);
        }
    }

    /// <summary>
    /// Adds the inherited value only when the bag lacks the property itself; the input bag is
    /// copied, not changed.
    /// </summary>
    private gJa ApplyInheritedProperty(yOa pTagInfo, gJa gText)
    {
        gJa result = gText;
        if (gText[iEb.i(-613136002)] == null)
        {
            UIa uIa = this.FindInheritedProperty();
            if (uIa != null)
            {
                hJa hJa = new hJa(gText);
                hJa.d(uIa);
                result = hJa.r();
            }
        }
        return result;
    }

    /// <summary>
    /// Walks from the top record down to index 2, so indices 0 and 1 are never searched. It stops
    /// with null at the first record whose token's xOa1RIe() is longer than 1, and otherwise
    /// returns the nearest value found.
    /// </summary>
    private UIa FindInheritedProperty()
    {
        for (int num = this.elements.Count - 1; num >= 2; num--)
        {
            rNa rNa = this.elements[num];
            if (rNa.a.xOa1RIe().Length > 1)
            {
                return null;
            }
            UIa uIa = rNa.k()[iEb.i(-613136002)];
            if (uIa != null)
            {
                return uIa;
            }
        }
        return null;
    }
}
