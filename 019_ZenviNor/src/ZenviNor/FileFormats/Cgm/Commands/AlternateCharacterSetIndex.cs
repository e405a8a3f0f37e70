namespace ZenviNor.FileFormats.Cgm.Commands
{
    public partial class AlternateCharacterSetIndex : GenericIndexCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZenviNor.FileFormats.Cgm.Commands.AlternateCharacterSetIndex" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="index">The index.</param>
        public AlternateCharacterSetIndex(CgmFile container,
          int index)
          : this(container)
        {
            this.Index = index;
        }
    }
}
