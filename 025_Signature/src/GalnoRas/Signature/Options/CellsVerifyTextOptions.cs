/*
 * Text-verification options for spreadsheets, with the base type fixed to VerificationType.Text.
 */
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    public class CellsVerifyTextOptions : VerifyTextOptions
    {
        public CellsVerifyTextOptions() : base(VerificationType.Text)
        {
            Text = string.Empty;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the type is set before Text.
        /// </summary>
        public CellsVerifyTextOptions(string text)
            : this()
        {
            Text = text;
        }
    }
}
