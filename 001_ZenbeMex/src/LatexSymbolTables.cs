/*
 * Builds eight static tables from single Unicode characters to text fetched from StringTable2,
 * filled once in the static constructor and only read afterward. GetCommandForSymbol searches the
 * tables in a fixed order and returns null when none holds the character, while IsAccentCommand
 * scans the accent table's values the other way round. Separate helpers turn special characters
 * into replacement text and choose the opening and closing delimiter strings for a math block from
 * its display type and a FormatOptions2. StartsWithDelimiter tests text against the opening string
 * of every display-mode delimiter.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Math;
using ZenbeMex.Saving;

internal static class LatexSymbolTables
{
    /// <summary>
    /// Keys are lowercase and uppercase Greek letters, with variant forms such as 'ϵ', 'ϑ', 'ϖ',
    /// 'ϱ', 'ς' and 'ϕ' as separate keys from their usual forms.
    /// </summary>
    private static readonly Dictionary<char, string> greekLetters;
    private static readonly Dictionary<char, string> binaryOperators;
    /// <summary>
    /// Includes the plain ASCII '&lt;' and '&gt;' as well as '∝', which binaryOperators also holds.
    /// </summary>
    private static readonly Dictionary<char, string> relations;
    private static readonly Dictionary<char, string> largeOperators;
    /// <summary>
    /// Includes the ASCII characters '~' and '%' next to the mathematical symbols, and is the first
    /// table GetCommandForSymbol searches.
    /// </summary>
    private static readonly Dictionary<char, string> miscSymbols;
    private static readonly Dictionary<char, string> arrows;
    private static readonly Dictionary<char, string> dots;
    /// <summary>
    /// Its values are the set IsAccentCommand compares against.
    /// </summary>
    private static readonly Dictionary<char, string> accents;
    /// <summary>
    /// Runs once before the first use of the class. Dictionary.Add throws on a key repeated within
    /// one table, and that would surface as a TypeInitializationException and make every member of
    /// the class unusable, so a new entry needs a character not yet in its table. The same key may
    /// appear in different tables, as '∝' does.
    /// </summary>
    static LatexSymbolTables()
    {
        LatexSymbolTables.greekLetters = new Dictionary<char, string>();
        LatexSymbolTables.binaryOperators = new Dictionary<char, string>();
        LatexSymbolTables.relations = new Dictionary<char, string>();
        LatexSymbolTables.largeOperators = new Dictionary<char, string>();
        LatexSymbolTables.miscSymbols = new Dictionary<char, string>();
        LatexSymbolTables.arrows = new Dictionary<char, string>();
        LatexSymbolTables.dots = new Dictionary<char, string>();
        LatexSymbolTables.accents = new Dictionary<char, string>();
        // Each value comes from StringTable2 by a numeric key, so the text for a symbol lives in
        // that table and this code only pairs symbols with keys.
        LatexSymbolTables.greekLetters.Add('α', (string)StringTable2.Lookup(-2076260908));
        LatexSymbolTables.greekLetters.Add('β', (string)StringTable2.Lookup(-2076260921));
        LatexSymbolTables.greekLetters.Add('γ', (string)StringTable2.Lookup(-2076260877));
        LatexSymbolTables.greekLetters.Add('δ', (string)StringTable2.Lookup(-2076260882));
        LatexSymbolTables.greekLetters.Add('ε', (string)StringTable2.Lookup(-2076261351));
        LatexSymbolTables.greekLetters.Add('ϵ', (string)StringTable2.Lookup(-2076261361));
        LatexSymbolTables.greekLetters.Add('ζ', (string)StringTable2.Lookup(-2076261320));
        LatexSymbolTables.greekLetters.Add('η', (string)StringTable2.Lookup(-2076261324));
        LatexSymbolTables.greekLetters.Add('θ', (string)StringTable2.Lookup(-2076261343));
        LatexSymbolTables.greekLetters.Add('ϑ', (string)StringTable2.Lookup(-2076261284));
        LatexSymbolTables.greekLetters.Add('ι', (string)StringTable2.Lookup(-2076261300));
        LatexSymbolTables.greekLetters.Add('κ', (string)StringTable2.Lookup(-2076261256));
        LatexSymbolTables.greekLetters.Add('λ', (string)StringTable2.Lookup(-2076261269));
        LatexSymbolTables.greekLetters.Add('μ', (string)StringTable2.Lookup(-2076261275));
        LatexSymbolTables.greekLetters.Add('ν', (string)StringTable2.Lookup(-2076261229));
        LatexSymbolTables.greekLetters.Add('ξ', (string)StringTable2.Lookup(-2076261239));
        LatexSymbolTables.greekLetters.Add('ο', (string)StringTable2.Lookup(-2076887546));
        LatexSymbolTables.greekLetters.Add('π', (string)StringTable2.Lookup(-2076261241));
        LatexSymbolTables.greekLetters.Add('ϖ', (string)StringTable2.Lookup(-2076261187));
        LatexSymbolTables.greekLetters.Add('ρ', (string)StringTable2.Lookup(-2076261208));
        LatexSymbolTables.greekLetters.Add('ϱ', (string)StringTable2.Lookup(-2076261211));
        LatexSymbolTables.greekLetters.Add('σ', (string)StringTable2.Lookup(-2076261161));
        LatexSymbolTables.greekLetters.Add('ς', (string)StringTable2.Lookup(-2076261182));
        LatexSymbolTables.greekLetters.Add('τ', (string)StringTable2.Lookup(-2076261134));
        LatexSymbolTables.greekLetters.Add('υ', (string)StringTable2.Lookup(-2076261137));
        LatexSymbolTables.greekLetters.Add('φ', (string)StringTable2.Lookup(-2076260584));
        LatexSymbolTables.greekLetters.Add('ϕ', (string)StringTable2.Lookup(-2076260598));
        LatexSymbolTables.greekLetters.Add('χ', (string)StringTable2.Lookup(-2076260601));
        LatexSymbolTables.greekLetters.Add('ψ', (string)StringTable2.Lookup(-2076260548));
        LatexSymbolTables.greekLetters.Add('ω', (string)StringTable2.Lookup(-2076260567));
        // Greek capitals that look like Latin letters, such as 'Α', 'Β' and 'Ε', are distinct char
        // values from the Latin ones, so a Latin 'A' does not match here.
        LatexSymbolTables.greekLetters.Add('Α', (string)StringTable2.Lookup(-2076887882));
        LatexSymbolTables.greekLetters.Add('Β', (string)StringTable2.Lookup(-2076887890));
        LatexSymbolTables.greekLetters.Add('Γ', (string)StringTable2.Lookup(-2076260572));
        LatexSymbolTables.greekLetters.Add('Δ', (string)StringTable2.Lookup(-2076260521));
        LatexSymbolTables.greekLetters.Add('Ε', (string)StringTable2.Lookup(-2076887842));
        LatexSymbolTables.greekLetters.Add('Ζ', (string)StringTable2.Lookup(-2076887226));
        LatexSymbolTables.greekLetters.Add('Η', (string)StringTable2.Lookup(-2076887866));
        LatexSymbolTables.greekLetters.Add('Θ', (string)StringTable2.Lookup(-2076260542));
        LatexSymbolTables.greekLetters.Add('Ι', (string)StringTable2.Lookup(-2076887810));
        LatexSymbolTables.greekLetters.Add('Κ', (string)StringTable2.Lookup(-2076887826));
        LatexSymbolTables.greekLetters.Add('Λ', (string)StringTable2.Lookup(-2076260483));
        LatexSymbolTables.greekLetters.Add('Μ', (string)StringTable2.Lookup(-2076887266));
        LatexSymbolTables.greekLetters.Add('Ν', (string)StringTable2.Lookup(-2076887274));
        LatexSymbolTables.greekLetters.Add('Ξ', (string)StringTable2.Lookup(-2076260497));
        LatexSymbolTables.greekLetters.Add('Ο', (string)StringTable2.Lookup(-2076887282));
        LatexSymbolTables.greekLetters.Add('Π', (string)StringTable2.Lookup(-2076260507));
        LatexSymbolTables.greekLetters.Add('Ρ', (string)StringTable2.Lookup(-2076887290));
        LatexSymbolTables.greekLetters.Add('Σ', (string)StringTable2.Lookup(-2076260461));
        LatexSymbolTables.greekLetters.Add('Τ', (string)StringTable2.Lookup(-2076887250));
        LatexSymbolTables.greekLetters.Add('Υ', (string)StringTable2.Lookup(-2076260466));
        LatexSymbolTables.greekLetters.Add('Φ', (string)StringTable2.Lookup(-2076260417));
        LatexSymbolTables.greekLetters.Add('Χ', (string)StringTable2.Lookup(-2076896503));
        LatexSymbolTables.greekLetters.Add('Ψ', (string)StringTable2.Lookup(-2076260428));
        LatexSymbolTables.greekLetters.Add('Ω', (string)StringTable2.Lookup(-2076260447));
        // Binary operators are searched fourth, after the miscellaneous, Greek and dot tables.
        LatexSymbolTables.binaryOperators.Add('÷', (string)StringTable2.Lookup(-2076260388));
        LatexSymbolTables.binaryOperators.Add('×', (string)StringTable2.Lookup(-2076260412));
        LatexSymbolTables.binaryOperators.Add('±', (string)StringTable2.Lookup(-2076260382));
        LatexSymbolTables.binaryOperators.Add('∓', (string)StringTable2.Lookup(-2076260840));
        LatexSymbolTables.binaryOperators.Add('∝', (string)StringTable2.Lookup(-2076260842));
        LatexSymbolTables.binaryOperators.Add('∕', (string)StringTable2.Lookup(-2076934812));
        LatexSymbolTables.binaryOperators.Add('∘', (string)StringTable2.Lookup(-2076260864));
        LatexSymbolTables.binaryOperators.Add('∙', (string)StringTable2.Lookup(-2076260804));
        LatexSymbolTables.binaryOperators.Add('⋅', (string)StringTable2.Lookup(-2076260818));
        LatexSymbolTables.binaryOperators.Add('∩', (string)StringTable2.Lookup(-2076260774));
        LatexSymbolTables.binaryOperators.Add('∪', (string)StringTable2.Lookup(-2076260777));
        LatexSymbolTables.binaryOperators.Add('⊎', (string)StringTable2.Lookup(-2076260788));
        LatexSymbolTables.binaryOperators.Add('⊓', (string)StringTable2.Lookup(-2076260737));
        LatexSymbolTables.binaryOperators.Add('⊔', (string)StringTable2.Lookup(-2076260758));
        LatexSymbolTables.binaryOperators.Add('∧', (string)StringTable2.Lookup(-2076260763));
        LatexSymbolTables.binaryOperators.Add('∨', (string)StringTable2.Lookup(-2076260720));
        // Relations are searched after the binary operators, so a character present in both is
        // answered from binaryOperators.
        LatexSymbolTables.relations.Add('≠', (string)StringTable2.Lookup(-2076260723));
        LatexSymbolTables.relations.Add('<', (string)StringTable2.Lookup(-2076913782));
        LatexSymbolTables.relations.Add('>', (string)StringTable2.Lookup(-2076874239));
        LatexSymbolTables.relations.Add('≤', (string)StringTable2.Lookup(-2076260678));
        LatexSymbolTables.relations.Add('≥', (string)StringTable2.Lookup(-2076260681));
        LatexSymbolTables.relations.Add('≮', (string)StringTable2.Lookup(-2076260692));
        LatexSymbolTables.relations.Add('≰', (string)StringTable2.Lookup(-2076260641));
        LatexSymbolTables.relations.Add('≯', (string)StringTable2.Lookup(-2076260661));
        LatexSymbolTables.relations.Add('≱', (string)StringTable2.Lookup(-2076260665));
        LatexSymbolTables.relations.Add('≡', (string)StringTable2.Lookup(-2076260621));
        LatexSymbolTables.relations.Add('∼', (string)StringTable2.Lookup(-2076260626));
        LatexSymbolTables.relations.Add('≃', (string)StringTable2.Lookup(-2076247781));
        LatexSymbolTables.relations.Add('≈', (string)StringTable2.Lookup(-2076247786));
        LatexSymbolTables.relations.Add('≅', (string)StringTable2.Lookup(-2076247808));
        LatexSymbolTables.relations.Add('≢', (string)StringTable2.Lookup(-2076247748));
        LatexSymbolTables.relations.Add('≄', (string)StringTable2.Lookup(-2076247773));
        LatexSymbolTables.relations.Add('≉', (string)StringTable2.Lookup(-2076247726));
        LatexSymbolTables.relations.Add('≇', (string)StringTable2.Lookup(-2076247744));
        // '∝' goes into a second dictionary with the same lookup key it has in binaryOperators,
        // which Add allows because the tables are separate. GetCommandForSymbol finds it in
        // binaryOperators first, and this entry would give the same text in any case.
        LatexSymbolTables.relations.Add('∝', (string)StringTable2.Lookup(-2076260842));
        LatexSymbolTables.relations.Add('≪', (string)StringTable2.Lookup(-2076247696));
        LatexSymbolTables.relations.Add('≫', (string)StringTable2.Lookup(-2076247698));
        LatexSymbolTables.relations.Add('∈', (string)StringTable2.Lookup(-2076803331));
        LatexSymbolTables.relations.Add('∋', (string)StringTable2.Lookup(-2076247708));
        LatexSymbolTables.relations.Add('∉', (string)StringTable2.Lookup(-2076247662));
        LatexSymbolTables.relations.Add('⊂', (string)StringTable2.Lookup(-2076247667));
        LatexSymbolTables.relations.Add('⊃', (string)StringTable2.Lookup(-2076247617));
        LatexSymbolTables.relations.Add('⊆', (string)StringTable2.Lookup(-2076247639));
        LatexSymbolTables.relations.Add('⊇', (string)StringTable2.Lookup(-2076247591));
        LatexSymbolTables.relations.Add('≺', (string)StringTable2.Lookup(-2076247607));
        LatexSymbolTables.relations.Add('≻', (string)StringTable2.Lookup(-2076247611));
        LatexSymbolTables.relations.Add('≼', (string)StringTable2.Lookup(-2076247567));
        LatexSymbolTables.relations.Add('≽', (string)StringTable2.Lookup(-2076247581));
        LatexSymbolTables.relations.Add('⊏', (string)StringTable2.Lookup(-2076248035));
        LatexSymbolTables.relations.Add('⊐', (string)StringTable2.Lookup(-2076248051));
        LatexSymbolTables.relations.Add('⊑', (string)StringTable2.Lookup(-2076248003));
        LatexSymbolTables.relations.Add('⊒', (string)StringTable2.Lookup(-2076248029));
        LatexSymbolTables.relations.Add('∥', (string)StringTable2.Lookup(-2076247983));
        LatexSymbolTables.relations.Add('⊥', (string)StringTable2.Lookup(-2076247999));
        LatexSymbolTables.relations.Add('⊢', (string)StringTable2.Lookup(-2076247939));
        LatexSymbolTables.relations.Add('⊣', (string)StringTable2.Lookup(-2076247960));
        LatexSymbolTables.relations.Add('⋈', (string)StringTable2.Lookup(-2076247909));
        LatexSymbolTables.relations.Add('≍', (string)StringTable2.Lookup(-2076247915));
        // Large operators form the last table GetCommandForSymbol tries, so a character here is
        // found only after every other table has missed.
        LatexSymbolTables.largeOperators.Add('∑', (string)StringTable2.Lookup(-2076247936));
        LatexSymbolTables.largeOperators.Add('∫', (string)StringTable2.Lookup(-2076247875));
        LatexSymbolTables.largeOperators.Add('∬', (string)StringTable2.Lookup(-2076247894));
        LatexSymbolTables.largeOperators.Add('∭', (string)StringTable2.Lookup(-2076247898));
        LatexSymbolTables.largeOperators.Add('∮', (string)StringTable2.Lookup(-2076247855));
        LatexSymbolTables.largeOperators.Add('∯', (string)StringTable2.Lookup(-2076247859));
        LatexSymbolTables.largeOperators.Add('∰', (string)StringTable2.Lookup(-2076247823));
        LatexSymbolTables.largeOperators.Add('∱', (string)StringTable2.Lookup(-2076247834));
        LatexSymbolTables.largeOperators.Add('∏', (string)StringTable2.Lookup(-2076247285));
        LatexSymbolTables.largeOperators.Add('∐', (string)StringTable2.Lookup(-2076247289));
        LatexSymbolTables.largeOperators.Add('⋂', (string)StringTable2.Lookup(-2076247247));
        LatexSymbolTables.largeOperators.Add('⋃', (string)StringTable2.Lookup(-2076247261));
        LatexSymbolTables.largeOperators.Add('⋀', (string)StringTable2.Lookup(-2076247203));
        LatexSymbolTables.largeOperators.Add('⋁', (string)StringTable2.Lookup(-2076247219));
        // The miscellaneous symbols are checked first of all.
        LatexSymbolTables.miscSymbols.Add('∞', (string)StringTable2.Lookup(-2076247169));
        LatexSymbolTables.miscSymbols.Add('~', (string)StringTable2.Lookup(-2076247190));
        LatexSymbolTables.miscSymbols.Add('∂', (string)StringTable2.Lookup(-2076247157));
        LatexSymbolTables.miscSymbols.Add('√', (string)StringTable2.Lookup(-2076247164));
        LatexSymbolTables.miscSymbols.Add('∛', (string)StringTable2.Lookup(-2076247120));
        LatexSymbolTables.miscSymbols.Add('∜', (string)StringTable2.Lookup(-2076247135));
        LatexSymbolTables.miscSymbols.Add('∅', (string)StringTable2.Lookup(-2076247086));
        // '%' uses the same lookup key as the '%' case in EscapeCharacter, so a symbol lookup and
        // an escape of '%' produce the same text.
        LatexSymbolTables.miscSymbols.Add('%', (string)StringTable2.Lookup(-2076247104));
        LatexSymbolTables.miscSymbols.Add('℃', (string)StringTable2.Lookup(-2076247041));
        LatexSymbolTables.miscSymbols.Add('℉', (string)StringTable2.Lookup(-2076247525));
        LatexSymbolTables.miscSymbols.Add('∇', (string)StringTable2.Lookup(-2076247532));
        // Arrows cover single, double, long, hooked, harpoon and curved forms, and are searched
        // after the accents.
        LatexSymbolTables.arrows.Add('←', (string)StringTable2.Lookup(-2076247545));
        LatexSymbolTables.arrows.Add('→', (string)StringTable2.Lookup(-2076247519));
        LatexSymbolTables.arrows.Add('↑', (string)StringTable2.Lookup(-2076247486));
        LatexSymbolTables.arrows.Add('↓', (string)StringTable2.Lookup(-2076247442));
        LatexSymbolTables.arrows.Add('↔', (string)StringTable2.Lookup(-2076247416));
        LatexSymbolTables.arrows.Add('↕', (string)StringTable2.Lookup(-2076247374));
        LatexSymbolTables.arrows.Add('⇐', (string)StringTable2.Lookup(-2076247385));
        LatexSymbolTables.arrows.Add('⇒', (string)StringTable2.Lookup(-2076247338));
        LatexSymbolTables.arrows.Add('⇑', (string)StringTable2.Lookup(-2076247356));
        LatexSymbolTables.arrows.Add('⇓', (string)StringTable2.Lookup(-2076247307));
        LatexSymbolTables.arrows.Add('⇔', (string)StringTable2.Lookup(-2076247324));
        LatexSymbolTables.arrows.Add('⇕', (string)StringTable2.Lookup(-2076246770));
        LatexSymbolTables.arrows.Add('⟵', (string)StringTable2.Lookup(-2076246733));
        LatexSymbolTables.arrows.Add('⟶', (string)StringTable2.Lookup(-2076246746));
        LatexSymbolTables.arrows.Add('⟷', (string)StringTable2.Lookup(-2076246712));
        LatexSymbolTables.arrows.Add('⟸', (string)StringTable2.Lookup(-2076246666));
        LatexSymbolTables.arrows.Add('⟹', (string)StringTable2.Lookup(-2076246631));
        LatexSymbolTables.arrows.Add('⟺', (string)StringTable2.Lookup(-2076246653));
        LatexSymbolTables.arrows.Add('↗', (string)StringTable2.Lookup(-2076246615));
        LatexSymbolTables.arrows.Add('↖', (string)StringTable2.Lookup(-2076246566));
        LatexSymbolTables.arrows.Add('↘', (string)StringTable2.Lookup(-2076246581));
        LatexSymbolTables.arrows.Add('↙', (string)StringTable2.Lookup(-2076246588));
        LatexSymbolTables.arrows.Add('↚', (string)StringTable2.Lookup(-2076246539));
        LatexSymbolTables.arrows.Add('↛', (string)StringTable2.Lookup(-2076247013));
        LatexSymbolTables.arrows.Add('↮', (string)StringTable2.Lookup(-2076247032));
        LatexSymbolTables.arrows.Add('⇍', (string)StringTable2.Lookup(-2076246991));
        LatexSymbolTables.arrows.Add('⇏', (string)StringTable2.Lookup(-2076247001));
        LatexSymbolTables.arrows.Add('⇎', (string)StringTable2.Lookup(-2076246956));
        LatexSymbolTables.arrows.Add('↦', (string)StringTable2.Lookup(-2076246915));
        LatexSymbolTables.arrows.Add('⟼', (string)StringTable2.Lookup(-2076246929));
        LatexSymbolTables.arrows.Add('↩', (string)StringTable2.Lookup(-2076246883));
        LatexSymbolTables.arrows.Add('↪', (string)StringTable2.Lookup(-2076246912));
        LatexSymbolTables.arrows.Add('↼', (string)StringTable2.Lookup(-2076246870));
        LatexSymbolTables.arrows.Add('↽', (string)StringTable2.Lookup(-2076246819));
        LatexSymbolTables.arrows.Add('⇀', (string)StringTable2.Lookup(-2076246842));
        LatexSymbolTables.arrows.Add('⇁', (string)StringTable2.Lookup(-2076246808));
        LatexSymbolTables.arrows.Add('↿', (string)StringTable2.Lookup(-2076246256));
        LatexSymbolTables.arrows.Add('↾', (string)StringTable2.Lookup(-2076246213));
        LatexSymbolTables.arrows.Add('⇃', (string)StringTable2.Lookup(-2076246227));
        LatexSymbolTables.arrows.Add('⇂', (string)StringTable2.Lookup(-2076246186));
        LatexSymbolTables.arrows.Add('⇋', (string)StringTable2.Lookup(-2076246146));
        LatexSymbolTables.arrows.Add('⇌', (string)StringTable2.Lookup(-2076246171));
        LatexSymbolTables.arrows.Add('⇇', (string)StringTable2.Lookup(-2076246132));
        LatexSymbolTables.arrows.Add('⇉', (string)StringTable2.Lookup(-2076246090));
        LatexSymbolTables.arrows.Add('⇈', (string)StringTable2.Lookup(-2076246050));
        LatexSymbolTables.arrows.Add('⇊', (string)StringTable2.Lookup(-2076246068));
        LatexSymbolTables.arrows.Add('⇆', (string)StringTable2.Lookup(-2076246026));
        LatexSymbolTables.arrows.Add('⇄', (string)StringTable2.Lookup(-2076246497));
        LatexSymbolTables.arrows.Add('↫', (string)StringTable2.Lookup(-2076246528));
        LatexSymbolTables.arrows.Add('↬', (string)StringTable2.Lookup(-2076246485));
        LatexSymbolTables.arrows.Add('↢', (string)StringTable2.Lookup(-2076246435));
        LatexSymbolTables.arrows.Add('↣', (string)StringTable2.Lookup(-2076246464));
        LatexSymbolTables.arrows.Add('↰', (string)StringTable2.Lookup(-2076246422));
        LatexSymbolTables.arrows.Add('↱', (string)StringTable2.Lookup(-2076246425));
        LatexSymbolTables.arrows.Add('⇚', (string)StringTable2.Lookup(-2076246372));
        LatexSymbolTables.arrows.Add('⇛', (string)StringTable2.Lookup(-2076246398));
        LatexSymbolTables.arrows.Add('↞', (string)StringTable2.Lookup(-2076246345));
        LatexSymbolTables.arrows.Add('↠', (string)StringTable2.Lookup(-2076246305));
        LatexSymbolTables.arrows.Add('↶', (string)StringTable2.Lookup(-2076246330));
        LatexSymbolTables.arrows.Add('↷', (string)StringTable2.Lookup(-2076246296));
        LatexSymbolTables.arrows.Add('↺', (string)StringTable2.Lookup(-2076249839));
        LatexSymbolTables.arrows.Add('↻', (string)StringTable2.Lookup(-2076249798));
        LatexSymbolTables.arrows.Add('⊸', (string)StringTable2.Lookup(-2076249822));
        LatexSymbolTables.arrows.Add('↭', (string)StringTable2.Lookup(-2076249774));
        LatexSymbolTables.arrows.Add('↜', (string)StringTable2.Lookup(-2076249729));
        LatexSymbolTables.arrows.Add('↝', (string)StringTable2.Lookup(-2076249758));
        LatexSymbolTables.arrows.Add('⇝', (string)StringTable2.Lookup(-2076249708));
        // Three dot characters, searched third, right after the Greek letters.
        LatexSymbolTables.dots.Add('⋯', (string)StringTable2.Lookup(-2076249667));
        LatexSymbolTables.dots.Add('⋮', (string)StringTable2.Lookup(-2076249688));
        LatexSymbolTables.dots.Add('⋱', (string)StringTable2.Lookup(-2076249637));
        // The accent keys are mostly combining marks, which follow their base character in text,
        // while '⏞' and '⏟' are standalone characters. IsAccentCommand relies on the 18 values of
        // this table.
        LatexSymbolTables.accents.Add('̇', (string)StringTable2.Lookup(-2076249642));
        LatexSymbolTables.accents.Add('̈', (string)StringTable2.Lookup(-2076249661));
        LatexSymbolTables.accents.Add('⃛', (string)StringTable2.Lookup(-2076249601));
        LatexSymbolTables.accents.Add('̂', (string)StringTable2.Lookup(-2076249622));
        LatexSymbolTables.accents.Add('̌', (string)StringTable2.Lookup(-2076249625));
        LatexSymbolTables.accents.Add('́', (string)StringTable2.Lookup(-2076250094));
        LatexSymbolTables.accents.Add('̀', (string)StringTable2.Lookup(-2076250099));
        LatexSymbolTables.accents.Add('̆', (string)StringTable2.Lookup(-2076250056));
        LatexSymbolTables.accents.Add('̃', (string)StringTable2.Lookup(-2076250069));
        LatexSymbolTables.accents.Add('̅', (string)StringTable2.Lookup(-2076250074));
        LatexSymbolTables.accents.Add('̿', (string)StringTable2.Lookup(-2076250026));
        LatexSymbolTables.accents.Add('⏞', (string)StringTable2.Lookup(-2076249988));
        LatexSymbolTables.accents.Add('⏟', (string)StringTable2.Lookup(-2076250013));
        LatexSymbolTables.accents.Add('⃖', (string)StringTable2.Lookup(-2076249967));
        LatexSymbolTables.accents.Add('⃗', (string)StringTable2.Lookup(-2076249980));
        LatexSymbolTables.accents.Add('⃡', (string)StringTable2.Lookup(-2076249935));
        LatexSymbolTables.accents.Add('⃐', (string)StringTable2.Lookup(-2076249889));
        LatexSymbolTables.accents.Add('⃑', (string)StringTable2.Lookup(-2076249914));
    }

    /// <summary>
    /// Tries the tables in the order miscellaneous, Greek, dots, binary operators, relations,
    /// accents, arrows, large operators, and the first hit wins, which matters only for '∝'. For
    /// example, 'α' misses the miscellaneous table and is found among the Greek letters, while a
    /// Latin 'x' is in no table and yields null.
    /// </summary>
    internal static string GetCommandForSymbol(char symbol)
    {
        string command;
        if (LatexSymbolTables.miscSymbols.TryGetValue(symbol, out command))
            return command;
        if (LatexSymbolTables.greekLetters.TryGetValue(symbol, out command))
            return command;
        if (LatexSymbolTables.dots.TryGetValue(symbol, out command))
            return command;
        if (LatexSymbolTables.binaryOperators.TryGetValue(symbol, out command))
            return command;
        if (LatexSymbolTables.relations.TryGetValue(symbol, out command))
            return command;
        if (LatexSymbolTables.accents.TryGetValue(symbol, out command))
            return command;
        if (LatexSymbolTables.arrows.TryGetValue(symbol, out command))
            return command;
        // The bool result is not needed here, because on a miss TryGetValue leaves command null
        // and that null becomes the "not found" result.
        LatexSymbolTables.largeOperators.TryGetValue(symbol, out command);
        return command;
    }

    /// <summary>
    /// True only for text that passes StringHelper.IsValid, starts with the first looked-up prefix
    /// and does not start with the second. Both prefix checks are ordinal, so culture settings do
    /// not change the outcome.
    /// </summary>
    internal static bool IsEscapedCommand(string text)
    {
        if (!StringHelper.IsValid(text))
            return false;
        if (text.StartsWith((string)StringTable2.Lookup(-2076896382), StringComparison.Ordinal))
            return !text.StartsWith((string)StringTable2.Lookup(-2076249876), StringComparison.Ordinal);
        return false;
    }

    /// <summary>
    /// Walks all 18 accent values linearly with string ==, which is an ordinal, case-sensitive
    /// comparison. A command counts only if it equals one of those values exactly.
    /// </summary>
    internal static bool IsAccentCommand(string command)
    {
        foreach (KeyValuePair<char, string> keyValuePair in LatexSymbolTables.accents)
        {
            if (keyValuePair.Value == command)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Checks every LatexDisplayMathModeDelimiter value in the order Enum.GetValues returns them,
    /// sorted by underlying value, and stops at the first opening string that prefixes text. An
    /// enum value without a case in the private GetStartDelimiter makes this throw
    /// ArgumentOutOfRangeException, so a new enum member needs a case there.
    /// </summary>
    internal static bool StartsWithDelimiter(string text)
    {
        foreach (LatexDisplayMathModeDelimiter modeDelimiter in Enum.GetValues(typeof (LatexDisplayMathModeDelimiter)))
        {
            string str = LatexSymbolTables.GetStartDelimiter(modeDelimiter);
            // The ordinal comparison matches delimiters character by character, with no culture
            // rules.
            if (text.StartsWith(str, StringComparison.Ordinal))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Characters with a special meaning get replacement text from StringTable2, and any other
    /// character, such as 'a', comes back as a one-character string like "a".
    /// </summary>
    internal static string EscapeCharacter(char character)
    {
        switch (character)
        {
            case '$':
                return (string)StringTable2.Lookup(-2076249321);
            case '%':
                return (string)StringTable2.Lookup(-2076247104);
            case '&':
                return (string)StringTable2.Lookup(-2076249320);
            // The null character gets its own replacement instead of passing through as a
            // one-character string.
            case '\0':
                return (string)StringTable2.Lookup(-2076844885);
            case '#':
                return (string)StringTable2.Lookup(-2076249330);
            case '_':
                return (string)StringTable2.Lookup(-2076249340);
            case '{':
                return (string)StringTable2.Lookup(-2076249293);
            case '}':
                return (string)StringTable2.Lookup(-2076249302);
            case '‖':
                return (string)StringTable2.Lookup(-2076249311);
            default:
                return character.ToString();
        }
    }

    /// <summary>
    /// Any display type other than Inline takes the options' display delimiter, and only Inline
    /// takes the inline one. The compiler picks the private overload from the type each options
    /// getter returns.
    /// </summary>
    internal static string GetStartDelimiter(OfficeMathDisplayType displayType, FormatOptions2 options)
    {
        if (displayType != OfficeMathDisplayType.Inline)
            return LatexSymbolTables.GetStartDelimiter(options.GetDisplayDelimiter());
        return LatexSymbolTables.GetStartDelimiter(options.GetInlineDelimiter());
    }

    /// <summary>
    /// Mirrors the start method's choice, so a block opened with one option's start string closes
    /// with that same option's end string.
    /// </summary>
    internal static string GetEndDelimiter(OfficeMathDisplayType displayType, FormatOptions2 options)
    {
        if (displayType != OfficeMathDisplayType.Inline)
            return LatexSymbolTables.GetEndDelimiter(options.GetDisplayDelimiter());
        return LatexSymbolTables.GetEndDelimiter(options.GetInlineDelimiter());
    }

    /// <summary>
    /// DollarSign reads the same lookup key for its start here and its end below, so its opening
    /// and closing text are identical, while Parentheses and BeginEndMath use different pairs. A
    /// value outside the three cases, such as one cast from an integer, throws
    /// ArgumentOutOfRangeException carrying that value.
    /// </summary>
    private static string GetStartDelimiter(MathDelimiter delimiter)
    {
        switch (delimiter)
        {
            case MathDelimiter.Parentheses:
                return (string)StringTable2.Lookup(-2076249249);
            case MathDelimiter.DollarSign:
                return (string)StringTable2.Lookup(-2076818860);
            case MathDelimiter.BeginEndMath:
                return (string)StringTable2.Lookup(-2076249258);
            default:
                throw new ArgumentOutOfRangeException((string)StringTable2.Lookup(-2076249221), (object)delimiter, (string)null);
        }
    }

    /// <summary>
    /// Must stay in step with the MathDelimiter start overload above, so that each opening string
    /// is paired with its own closing string.
    /// </summary>
    private static string GetEndDelimiter(MathDelimiter delimiter)
    {
        switch (delimiter)
        {
            case MathDelimiter.Parentheses:
                return (string)StringTable2.Lookup(-2076249232);
            case MathDelimiter.DollarSign:
                return (string)StringTable2.Lookup(-2076818860);
            case MathDelimiter.BeginEndMath:
                return (string)StringTable2.Lookup(-2076249233);
            default:
                throw new ArgumentOutOfRangeException((string)StringTable2.Lookup(-2076249186), (object)delimiter, (string)null);
        }
    }

    /// <summary>
    /// Besides serving GetEndDelimiter's counterpart, this is the overload StartsWithDelimiter
    /// calls for every enum value. DoubleDollarSign shares one lookup key with its end string, and
    /// the other three cases differ between start and end.
    /// </summary>
    private static string GetStartDelimiter(LatexDisplayMathModeDelimiter delimiter)
    {
        switch (delimiter)
        {
            case LatexDisplayMathModeDelimiter.DoubleDollarSign:
                return (string)StringTable2.Lookup(-2076249135);
            case LatexDisplayMathModeDelimiter.SquareBrackets:
                return (string)StringTable2.Lookup(-2076249205);
            case LatexDisplayMathModeDelimiter.BeginEndDisplayMath:
                return (string)StringTable2.Lookup(-2076249214);
            case LatexDisplayMathModeDelimiter.BeginEndEquation:
                return (string)StringTable2.Lookup(-2076249176);
            default:
                throw new ArgumentOutOfRangeException((string)StringTable2.Lookup(-2076249144), (object)delimiter, (string)null);
        }
    }

    /// <summary>
    /// Kept parallel to the display-mode start overload, so the same enum value gives a matching
    /// pair, and DoubleDollarSign returns the same text as its start.
    /// </summary>
    private static string GetEndDelimiter(LatexDisplayMathModeDelimiter delimiter)
    {
        switch (delimiter)
        {
            case LatexDisplayMathModeDelimiter.DoubleDollarSign:
                return (string)StringTable2.Lookup(-2076249135);
            case LatexDisplayMathModeDelimiter.SquareBrackets:
                return (string)StringTable2.Lookup(-2076249147);
            case LatexDisplayMathModeDelimiter.BeginEndDisplayMath:
                return (string)StringTable2.Lookup(-2076249092);
            case LatexDisplayMathModeDelimiter.BeginEndEquation:
                return (string)StringTable2.Lookup(-2076249116);
            default:
                throw new ArgumentOutOfRangeException((string)StringTable2.Lookup(-2076249585), (object)delimiter, (string)null);
        }
    }
}
