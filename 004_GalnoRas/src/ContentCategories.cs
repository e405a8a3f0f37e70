using System;

//
// Summary:
//     Defines possible content models for elements.
[Flags]
internal enum ContentCategories
{
    //
    // Summary:
    //     The empty model indicates that the element has no children.
    None = 0,
    //
    // Summary:
    //     Metadata content is content that sets up the presentation or behavior of the
    //     rest of the content, or that sets up the relationship of the document with other
    //     documents, or that conveys other "out of band" information.
    Metadata = 1,
    //
    // Summary:
    //     Flow content is content that is used in the body of documents and applications.
    Flow = 2,
    //
    // Summary:
    //     Sectioning content is content that defines the bounds of nodes referred to by
    //     potential header and superior footer elements.
    Sectioning = 4,
    //
    // Summary:
    //     Heading content defines the header of a section.
    Heading = 8,
    //
    // Summary:
    //     Phrasing content is the text of the document, as well as elements that mark up
    //     that text at the intra-paragraph level
    Phrasing = 0x10,
    //
    // Summary:
    //     Embedded content is content of that imports an external resource into the document,
    //     or that inserts content from another vocabulary into the document.
    Embedded = 0x20,
    //
    // Summary:
    //     Interactive content includes elements specifically intended for user interaction.
    Interactive = 0x40,
    //
    // Summary:
    //     Form-associated content are content that are associated with a form element.
    FormAssociated = 0x80
}
