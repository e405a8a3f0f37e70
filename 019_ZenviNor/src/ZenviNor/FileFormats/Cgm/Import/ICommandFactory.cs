using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Cgm.Commands;

namespace ZenviNor.FileFormats.Cgm.Import
{
    /// <summary>
    /// CGM command factory interface.
    /// </summary>
    public interface ICommandFactory
    {
        /// <summary>
        /// Creates the command.
        /// </summary>
        /// <param name="elementId">The command element identifier.</param>
        /// <param name="elementClass">The command element class.</param>
        /// <param name="container">The container.</param>
        /// <returns>The created command.</returns>
        Command CreateCommand(int elementId, int elementClass, CgmFile container);
    }
}
