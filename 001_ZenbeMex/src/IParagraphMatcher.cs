/*
 * Tests paragraphs or field keys for a match, and has a Reset member.
 */
using ZenbeMex;

internal interface IParagraphMatcher
{
    bool Matches(Paragraph paragraph);

    bool MatchesItem(FieldKey key);

    void Reset();
}
