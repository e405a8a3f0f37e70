/*
 * Serves as an ICadLoader that holds one TextTarget. CanLoad returns true when SizeCalculator2's
 * IsDefault check fails for the input. Otherwise it returns false, but first, for a Pat root
 * image, it decodes the pattern definitions from ImageRootResolver and passes them to the target.
 * GetLoadOptions returns that same target.
 */
using ZenviNor.FileFormats.Cad;
using System;
using System.Text;

internal sealed class CadTextAnnotator : ICadLoader
{
    public CadTextAnnotator(TextTarget target)
    {
        this.target = target;
    }

    public TextTarget GetLoadOptions()
    {
        TextTarget result = target;
        return result;
    }

    public bool CanLoad(ZenviNor.FileFormats.Cad.EldeTix eldeTix)
    {
        // The root type is computed before the default check, but it is consulted only in the
        // default branch.
        ByteFlags fileType = ImageRootResolver.GetRootImageOf((ZenviNor.Image)eldeTix);
        bool result;
        if (!SizeCalculator2.GetInstance().IsDefault(eldeTix))
        {
            result = true;
        }
        else
        {
            if (fileType == ByteFlags.Pat)
            {
                LoadPatternDefinitions(eldeTix, target);
            }

            result = false;
        }

        return result;
    }

    private void LoadPatternDefinitions(ZenviNor.FileFormats.Cad.EldeTix eldeTix, TextTarget fc)
    {
        BitmapBuffer dictionaryAcadPattern = ImageRootResolver.epqo(eldeTix.gizu());
        if (dictionaryAcadPattern != null)
        {
            // StringSplitOptions.None keeps empty entries, so two line breaks in a row leave an
            // empty string between them.
            string[] definitionsInfo = this.DecodeBytes(dictionaryAcadPattern.Pixels).Split(new string[]
            {
                Environment.NewLine
            }, StringSplitOptions.None);
            string patternName = this.DecodeBytes(dictionaryAcadPattern.dcav);
            int defsInfoAllocatedSpace = dictionaryAcadPattern.dcaw;
            int pdResult = dictionaryAcadPattern.dcax;
            fc.dtra(definitionsInfo, patternName, defsInfoAllocatedSpace, pdResult);
            return;
        }
    }

    /// <summary>
    /// Each byte is XORed with a fixed constant and only its low eight bits are kept. The result,
    /// the same length as the input, is then read as UTF-8.
    /// </summary>
    private string DecodeBytes(byte[] bytes)
    {
        byte[] array = bytes;
        byte[] array2 = new byte[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array2[i] = (byte)(array[i] ^ 49091);
        }

        return Encoding.UTF8.GetString(array2);
    }

    private TextTarget target;
}
