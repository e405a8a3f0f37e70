/*
 * Words document host exposing page setup and a section with get and set.
 */
using ZenbeMex;

internal interface ISectionHolder : IWordsDocumentHost
{
    PageSetup GetPageSetup();

    Section GetSection();

    void SetSection(Section section);
}
