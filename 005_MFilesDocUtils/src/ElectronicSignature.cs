/*
 * Declares an internal class with only an empty constructor and no state.
 */
using ZenbeMex.Saving;
using DraneZo;
using DraneZo.Forms;

namespace MFiles.DocUtils
{
    class ElectronicSignature
    {
        public ElectronicSignature()
        {
        }
    }
}
