/*
 * Editor load options contract holding a single settable password string.
 */
namespace GalnoRas.Editor.Options
{
    public interface ILoadOptions
    {
        string Password { get; set; }
    }
}
