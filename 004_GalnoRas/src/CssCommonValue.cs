//
// Summary:
//     Specifies the value types of various CSS properties.
internal enum CssCommonValue : byte
{
    //
    // Summary:
    //     The property has no value.
    None = 0,
    //
    // Summary:
    //     The property is inherited from the parent element.
    Inherit = 1,
    //
    // Summary:
    //     Specifies the default value for the property.
    Initial = 2,
    //
    // Summary:
    //     Specifies that the value return the value established by the user agent's default
    //     style.
    Revert = 3,
    //
    // Summary:
    //     Specifies that the value return the value established by the specified layer.
    RevertLayer = 4,
    //
    // Summary:
    //     Specifies that the value that is the property's inherited value if the property
    //     is inherited; return its initial value otherwise.
    Unset = 5
}
