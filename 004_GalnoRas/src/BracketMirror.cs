/// <summary>
/// Maps one UTF-16 character to its mirror image with a single static switch: an opening bracket, a
/// directional quotation mark or a directed relation sign returns its partner, and the partner
/// returns it in turn. A character with no case, such as a letter, a digit or a symmetric sign,
/// comes back unchanged. A caller can therefore pass every character of a text through it without
/// first testing whether it can be mirrored. The class keeps no state, so calls need no particular
/// order.
/// </summary>
internal abstract class BracketMirror
{
    /// <summary>
    /// Gets matching Unicode codepoint for Mirrored Unicode codepoint,
    /// or for BM symbol codepoint for paired/matched bracket
    /// </summary>
    public static char GetMirrorBracket(char original)
    {
        // The lookup works on a single char, so only characters that fit in one UTF-16 code unit
        // can match. A character outside that range arrives as two surrogate halves when a caller
        // walks a string unit by unit. Neither half has a case, so both are returned as they are
        // and the character is never mirrored.
        switch (original)
        {
            // Each pair is written twice, once in each direction, so mirroring a result again
            // restores the input: '(' gives ')' and ')' gives '(' back. C# rejects duplicate case
            // labels, so one character can have only one partner. Adding a new pair means adding
            // both of its cases; otherwise the lookup works one way only and a second pass no
            // longer returns the original.
            case '(':
                return ')';

            case ')':
                return '(';

            // The plain less-than and greater-than signs are mirrored like brackets, so they swap
            // even when the text uses them as comparison operators; for example 'a<b', passed
            // character by character, becomes 'a>b'.
            case '<':
                return '>';

            case '>':
                return '<';

            case '[':
                return ']';

            case ']':
                return '[';

            case '{':
                return '}';

            case '}':
                return '{';

            // Directional quotation marks swap in the same way, '«' with '»' here and the single
            // '‹' with '›' further down; quotation marks with no left or right form are absent and
            // stay as they are.
            case '«':
                return '»';

            case '»':
                return '«';

            // The pairs from here to '⁆' come from different scripts and typographic blocks, yet
            // follow the same rule: each opening form returns its closing form and back.
            case '༺':
                return '༻';

            case '༻':
                return '༺';

            case '༼':
                return '༽';

            case '༽':
                return '༼';

            case '᚛':
                return '᚜';

            case '᚜':
                return '᚛';

            case '‹':
                return '›';

            case '›':
                return '‹';

            case '⁅':
                return '⁆';

            case '⁆':
                return '⁅';

            // Superscript and subscript parentheses keep their position: '⁽' gives '⁾' and '₍'
            // gives '₎', never a full-size ')' or a form at the other height.
            case '⁽':
                return '⁾';

            case '⁾':
                return '⁽';

            case '₍':
                return '₎';

            case '₎':
                return '₍';

            // Set-membership signs pair with their reversed form, not with the next character in
            // the list: '∈' with '∋', '∉' with '∌' and '∊' with '∍'. The three reverse cases
            // follow as a group, so the order of cases does not show the pairing; read each return
            // value to see it.
            case '∈':
                return '∋';

            case '∉':
                return '∌';

            case '∊':
                return '∍';

            case '∋':
                return '∈';

            case '∌':
                return '∉';

            case '∍':
                return '∊';

            // The partner of '∕' lies far down the table, at '⧵', and that later case returns '∕'.
            // The two entries must be kept in step, since changing one alone breaks the round
            // trip.
            case '∕':
                return '⧵';

            case '∼':
                return '∽';

            case '∽':
                return '∼';

            // '≃' pairs with '⋍', whose reverse case sits among the '⋉' to '⋑' entries below,
            // another pair split across the table.
            case '≃':
                return '⋍';

            case '≒':
                return '≓';

            case '≓':
                return '≒';

            case '≔':
                return '≕';

            case '≕':
                return '≔';

            // Comparison signs swap direction: '≤' gives '≥' and '≥' gives '≤'. Together with the
            // '<' and '>' cases above, an expression such as 'x ≤ y' mirrored character by
            // character reads 'x ≥ y', while the letters and spaces pass through unchanged.
            case '≤':
                return '≥';

            case '≥':
                return '≤';

            case '≦':
                return '≧';

            case '≧':
                return '≦';

            case '≨':
                return '≩';

            case '≩':
                return '≨';

            // Double signs such as '≪' and '≫' keep their doubling when mirrored, and the
            // crossed-out forms that follow, like '≮' and '≯', keep their stroke; each maps only
            // to the sign with the same decoration.
            case '≪':
                return '≫';

            case '≫':
                return '≪';

            case '≮':
                return '≯';

            case '≯':
                return '≮';

            case '≰':
                return '≱';

            case '≱':
                return '≰';

            case '≲':
                return '≳';

            case '≳':
                return '≲';

            case '≴':
                return '≵';

            case '≵':
                return '≴';

            case '≶':
                return '≷';

            case '≷':
                return '≶';

            case '≸':
                return '≹';

            case '≹':
                return '≸';

            case '≺':
                return '≻';

            case '≻':
                return '≺';

            case '≼':
                return '≽';

            case '≽':
                return '≼';

            case '≾':
                return '≿';

            case '≿':
                return '≾';

            case '⊀':
                return '⊁';

            case '⊁':
                return '⊀';

            // Subset and superset signs swap, along with their negated and or-equal forms: '⊆'
            // gives '⊇' and '⊈' gives '⊉', so the mirrored sign keeps its stroke and its equality
            // bar.
            case '⊂':
                return '⊃';

            case '⊃':
                return '⊂';

            case '⊄':
                return '⊅';

            case '⊅':
                return '⊄';

            case '⊆':
                return '⊇';

            case '⊇':
                return '⊆';

            case '⊈':
                return '⊉';

            case '⊉':
                return '⊈';

            case '⊊':
                return '⊋';

            case '⊋':
                return '⊊';

            case '⊏':
                return '⊐';

            case '⊐':
                return '⊏';

            case '⊑':
                return '⊒';

            case '⊒':
                return '⊑';

            // '⊘' and '⦸' form a split pair as well; the '⦸' case near the end of the table maps
            // back to '⊘'.
            case '⊘':
                return '⦸';

            case '⊢':
                return '⊣';

            case '⊣':
                return '⊢';

            // These turnstile forms pair with signs from a later block: '⊦' with '⫞', '⊨' with
            // '⫤', '⊩' with '⫣' and '⊫' with '⫥'. Their reverse cases sit just before '⫬'. Related
            // signs such as '⊧' and '⊪' have no case, so they return themselves.
            case '⊦':
                return '⫞';

            case '⊨':
                return '⫤';

            case '⊩':
                return '⫣';

            case '⊫':
                return '⫥';

            case '⊰':
                return '⊱';

            case '⊱':
                return '⊰';

            case '⊲':
                return '⊳';

            case '⊳':
                return '⊲';

            case '⊴':
                return '⊵';

            case '⊵':
                return '⊴';

            case '⊶':
                return '⊷';

            case '⊷':
                return '⊶';

            case '⋉':
                return '⋊';

            case '⋊':
                return '⋉';

            case '⋋':
                return '⋌';

            case '⋌':
                return '⋋';

            case '⋍':
                return '≃';

            case '⋐':
                return '⋑';

            case '⋑':
                return '⋐';

            case '⋖':
                return '⋗';

            case '⋗':
                return '⋖';

            case '⋘':
                return '⋙';

            case '⋙':
                return '⋘';

            case '⋚':
                return '⋛';

            case '⋛':
                return '⋚';

            case '⋜':
                return '⋝';

            case '⋝':
                return '⋜';

            case '⋞':
                return '⋟';

            case '⋟':
                return '⋞';

            case '⋠':
                return '⋡';

            case '⋡':
                return '⋠';

            case '⋢':
                return '⋣';

            case '⋣':
                return '⋢';

            case '⋤':
                return '⋥';

            case '⋥':
                return '⋤';

            case '⋦':
                return '⋧';

            case '⋧':
                return '⋦';

            case '⋨':
                return '⋩';

            case '⋩':
                return '⋨';

            case '⋪':
                return '⋫';

            case '⋫':
                return '⋪';

            case '⋬':
                return '⋭';

            case '⋭':
                return '⋬';

            case '⋰':
                return '⋱';

            case '⋱':
                return '⋰';

            // In this run the partner is not the neighbouring sign: '⋲' pairs with '⋺', '⋳' with
            // '⋻', '⋴' with '⋼', '⋶' with '⋽' and '⋷' with '⋾'. The reverse cases start at '⋺'.
            // Signs in between, such as '⋵', have no case and pass through unchanged.
            case '⋲':
                return '⋺';

            case '⋳':
                return '⋻';

            case '⋴':
                return '⋼';

            case '⋶':
                return '⋽';

            case '⋷':
                return '⋾';

            case '⋺':
                return '⋲';

            case '⋻':
                return '⋳';

            case '⋼':
                return '⋴';

            case '⋽':
                return '⋶';

            case '⋾':
                return '⋷';

            // Ceiling and floor brackets pair left with right within their own kind: '⌈' with '⌉'
            // and '⌊' with '⌋'; a ceiling bracket never maps to a floor bracket.
            case '⌈':
                return '⌉';

            case '⌉':
                return '⌈';

            case '⌊':
                return '⌋';

            case '⌋':
                return '⌊';

            // These two are given as escape sequences and are different characters from the '〈'
            // and '〉' cases further down. Each angle-bracket form therefore maps only within its
            // own pair and never to the other form.
            case '\u2329':
                return '\u232A';

            case '\u232A':
                return '\u2329';

            case '❨':
                return '❩';

            case '❩':
                return '❨';

            case '❪':
                return '❫';

            case '❫':
                return '❪';

            case '❬':
                return '❭';

            case '❭':
                return '❬';

            case '❮':
                return '❯';

            case '❯':
                return '❮';

            case '❰':
                return '❱';

            case '❱':
                return '❰';

            case '❲':
                return '❳';

            case '❳':
                return '❲';

            case '❴':
                return '❵';

            case '❵':
                return '❴';

            case '⟃':
                return '⟄';

            case '⟄':
                return '⟃';

            case '⟅':
                return '⟆';

            case '⟆':
                return '⟅';

            case '⟈':
                return '⟉';

            case '⟉':
                return '⟈';

            case '⟕':
                return '⟖';

            case '⟖':
                return '⟕';

            case '⟝':
                return '⟞';

            case '⟞':
                return '⟝';

            case '⟢':
                return '⟣';

            case '⟣':
                return '⟢';

            case '⟤':
                return '⟥';

            case '⟥':
                return '⟤';

            case '⟦':
                return '⟧';

            case '⟧':
                return '⟦';

            case '⟨':
                return '⟩';

            case '⟩':
                return '⟨';

            case '⟪':
                return '⟫';

            case '⟫':
                return '⟪';

            case '⟬':
                return '⟭';

            case '⟭':
                return '⟬';

            case '⟮':
                return '⟯';

            case '⟯':
                return '⟮';

            case '⦃':
                return '⦄';

            case '⦄':
                return '⦃';

            case '⦅':
                return '⦆';

            case '⦆':
                return '⦅';

            case '⦇':
                return '⦈';

            case '⦈':
                return '⦇';

            case '⦉':
                return '⦊';

            case '⦊':
                return '⦉';

            case '⦋':
                return '⦌';

            case '⦌':
                return '⦋';

            // The pairing crosses over here: '⦍' returns '⦐' and '⦎' returns '⦏', not their direct
            // neighbours, and the cases for '⦏' and '⦐' below return the matching opposite.
            case '⦍':
                return '⦐';

            case '⦎':
                return '⦏';

            case '⦏':
                return '⦎';

            case '⦐':
                return '⦍';

            case '⦑':
                return '⦒';

            case '⦒':
                return '⦑';

            case '⦓':
                return '⦔';

            case '⦔':
                return '⦓';

            case '⦕':
                return '⦖';

            case '⦖':
                return '⦕';

            case '⦗':
                return '⦘';

            case '⦘':
                return '⦗';

            case '⦸':
                return '⊘';

            case '⧀':
                return '⧁';

            case '⧁':
                return '⧀';

            case '⧄':
                return '⧅';

            case '⧅':
                return '⧄';

            case '⧏':
                return '⧐';

            case '⧐':
                return '⧏';

            case '⧑':
                return '⧒';

            case '⧒':
                return '⧑';

            case '⧔':
                return '⧕';

            case '⧕':
                return '⧔';

            case '⧘':
                return '⧙';

            case '⧙':
                return '⧘';

            case '⧚':
                return '⧛';

            case '⧛':
                return '⧚';

            // Reverse of the '∕' case near the top of the table.
            case '⧵':
                return '∕';

            case '⧸':
                return '⧹';

            case '⧹':
                return '⧸';

            case '⧼':
                return '⧽';

            case '⧽':
                return '⧼';

            case '⨫':
                return '⨬';

            case '⨬':
                return '⨫';

            case '⨭':
                return '⨮';

            case '⨮':
                return '⨭';

            case '⨴':
                return '⨵';

            case '⨵':
                return '⨴';

            case '⨼':
                return '⨽';

            case '⨽':
                return '⨼';

            case '⩤':
                return '⩥';

            case '⩥':
                return '⩤';

            case '⩹':
                return '⩺';

            case '⩺':
                return '⩹';

            case '⩽':
                return '⩾';

            case '⩾':
                return '⩽';

            case '⩿':
                return '⪀';

            case '⪀':
                return '⩿';

            case '⪁':
                return '⪂';

            case '⪂':
                return '⪁';

            case '⪃':
                return '⪄';

            case '⪄':
                return '⪃';

            case '⪋':
                return '⪌';

            case '⪌':
                return '⪋';

            case '⪑':
                return '⪒';

            case '⪒':
                return '⪑';

            case '⪓':
                return '⪔';

            case '⪔':
                return '⪓';

            case '⪕':
                return '⪖';

            case '⪖':
                return '⪕';

            case '⪗':
                return '⪘';

            case '⪘':
                return '⪗';

            case '⪙':
                return '⪚';

            case '⪚':
                return '⪙';

            case '⪛':
                return '⪜';

            case '⪜':
                return '⪛';

            case '⪡':
                return '⪢';

            case '⪢':
                return '⪡';

            case '⪦':
                return '⪧';

            case '⪧':
                return '⪦';

            case '⪨':
                return '⪩';

            case '⪩':
                return '⪨';

            case '⪪':
                return '⪫';

            case '⪫':
                return '⪪';

            case '⪬':
                return '⪭';

            case '⪭':
                return '⪬';

            case '⪯':
                return '⪰';

            case '⪰':
                return '⪯';

            case '⪳':
                return '⪴';

            case '⪴':
                return '⪳';

            case '⪻':
                return '⪼';

            case '⪼':
                return '⪻';

            case '⪽':
                return '⪾';

            case '⪾':
                return '⪽';

            case '⪿':
                return '⫀';

            case '⫀':
                return '⪿';

            case '⫁':
                return '⫂';

            case '⫂':
                return '⫁';

            case '⫃':
                return '⫄';

            case '⫄':
                return '⫃';

            case '⫅':
                return '⫆';

            case '⫆':
                return '⫅';

            case '⫍':
                return '⫎';

            case '⫎':
                return '⫍';

            case '⫏':
                return '⫐';

            case '⫐':
                return '⫏';

            case '⫑':
                return '⫒';

            case '⫒':
                return '⫑';

            case '⫓':
                return '⫔';

            case '⫔':
                return '⫓';

            case '⫕':
                return '⫖';

            case '⫖':
                return '⫕';

            case '⫞':
                return '⊦';

            case '⫣':
                return '⊩';

            case '⫤':
                return '⊨';

            case '⫥':
                return '⊫';

            case '⫬':
                return '⫭';

            case '⫭':
                return '⫬';

            case '⫷':
                return '⫸';

            case '⫸':
                return '⫷';

            case '⫹':
                return '⫺';

            case '⫺':
                return '⫹';

            case '⸂':
                return '⸃';

            case '⸃':
                return '⸂';

            case '⸄':
                return '⸅';

            case '⸅':
                return '⸄';

            case '⸉':
                return '⸊';

            case '⸊':
                return '⸉';

            case '⸌':
                return '⸍';

            case '⸍':
                return '⸌';

            case '⸜':
                return '⸝';

            case '⸝':
                return '⸜';

            case '⸠':
                return '⸡';

            case '⸡':
                return '⸠';

            case '⸢':
                return '⸣';

            case '⸣':
                return '⸢';

            case '⸤':
                return '⸥';

            case '⸥':
                return '⸤';

            case '⸦':
                return '⸧';

            case '⸧':
                return '⸦';

            case '⸨':
                return '⸩';

            case '⸩':
                return '⸨';

            // From here on, wide, small and halfwidth brackets mirror only within their own form:
            // '（' gives '）', never the narrow ')', so the width of the text is kept.
            case '〈':
                return '〉';

            case '〉':
                return '〈';

            case '《':
                return '》';

            case '》':
                return '《';

            case '「':
                return '」';

            case '」':
                return '「';

            case '『':
                return '』';

            case '』':
                return '『';

            case '【':
                return '】';

            case '】':
                return '【';

            case '〔':
                return '〕';

            case '〕':
                return '〔';

            case '〖':
                return '〗';

            case '〗':
                return '〖';

            case '〘':
                return '〙';

            case '〙':
                return '〘';

            case '〚':
                return '〛';

            case '〛':
                return '〚';

            // The small-form brackets, '﹙' to '﹥', likewise map only to other small forms, so '﹤'
            // gives '﹥' and not '>'.
            case '﹙':
                return '﹚';

            case '﹚':
                return '﹙';

            case '﹛':
                return '﹜';

            case '﹜':
                return '﹛';

            case '﹝':
                return '﹞';

            case '﹞':
                return '﹝';

            case '﹤':
                return '﹥';

            case '﹥':
                return '﹤';

            case '（':
                return '）';

            case '）':
                return '（';

            case '＜':
                return '＞';

            case '＞':
                return '＜';

            case '［':
                return '］';

            case '］':
                return '［';

            case '｛':
                return '｝';

            case '｝':
                return '｛';

            case '｟':
                return '｠';

            case '｠':
                return '｟';

            case '｢':
                return '｣';

            case '｣':
                return '｢';
        }

        // Reached by any character without a case, such as 'A', '|' or '=', and by the unpaired
        // halves of surrogate pairs. The input is returned unchanged, so the method never signals
        // that a character has no mirror.
        return original;
    }
}
