// Editing restrictions of Document.Protect.
namespace ZenbeMex
{
    public enum ProtectionType
    {
        NoProtection = -1,
        AllowOnlyRevisions = 0,
        AllowOnlyComments = 1,
        AllowOnlyFormFields = 2,
        ReadOnly = 3
    }
}
