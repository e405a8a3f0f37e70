/*
 * Empty abstract base whose protected constructor lets only derived types create instances.
 */
namespace SelneNo.FileFormats.Emf.EmfSpool.Records
{
    public abstract class EmfSpoolFontDefinitionRecordType
    {
        #region Constructors

        protected EmfSpoolFontDefinitionRecordType()
        {
        }
        #endregion
    }
}
