/// <summary>
/// Extends INamed with four string getters: display, short and full names, and a description.
/// </summary>
internal interface IDisplayNames : INamed
{
    string GetDisplayName();
    string GetShortName();
    string GetFullName();
    string GetDescription();
}
