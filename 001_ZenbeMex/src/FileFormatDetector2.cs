/*
 * Decides whether an input source holds Markdown by feeding a ByteScanner's positions to a fixed
 * set of scoring rules. Detect may first redirect a file-stream source to another source.
 * DetectMarkdown then builds up two running scores and stops early when either of two scanner
 * ratios goes over its limit. A FileFormatInfo comes back only when both scores reach their
 * thresholds; null means the content is not taken as Markdown.
 */
using System.IO;
using System.Text;

/// <summary>
/// Detects whether a document is in Markdown format.
/// </summary>
internal sealed class FileFormatDetector2
{
    private FileFormatDetector2(InputSource reader)
    {
        m_docCurs = new ByteScanner(reader);
    }

    internal static ZenbeMex.FileFormatInfo Detect(InputSource reader)
    {
        System.IO.FileStream encryptedPackageStream = reader.brvk() as System.IO.FileStream;
        // Only a FileStream whose name passes dwlf and whose extension awab maps to BlockKind3
        // value 35 is redirected; detection restarts on reader.brvm(), which may redirect again.
        if (encryptedPackageStream != null && StringHelper.dwlf(encryptedPackageStream.Name) && StyleRegistry.awab(System.IO.Path.GetExtension(encryptedPackageStream.Name)) == (BlockKind3)35)
            return Detect(reader.brvm());

        return new FileFormatDetector2(reader).DetectMarkdown();
    }

    private ZenbeMex.FileFormatInfo DetectMarkdown()
    {
        int rulesPassedCount = 0;

        int ourRulesPassedCount = 0;

        const double kMaxExpectedRateOfNonAsciiChars = 0.01;
        const double kMaxTolerableRateOfInvalidOts1Strings = 0.9;

        while (m_docCurs.efdc())
        {
            // Both ratios are checked before the rules on every pass; if efdj is 0, a nonzero
            // numerator gives infinity and returns null, while 0/0 gives NaN and passes.
            if ((double)m_docCurs.efdk() / m_docCurs.efdj() > kMaxExpectedRateOfNonAsciiChars)
                return null;
            if ((double)m_docCurs.efdl() / m_docCurs.efdj() > kMaxTolerableRateOfInvalidOts1Strings)
                return null;

            for (int i = 0; i < m_rules.Length; i++)
            {
                if (m_rules[i].Apply(m_docCurs))
                {
                    ourRulesPassedCount += m_rules[i].GetScore();
                    rulesPassedCount += m_rules[i].GetScaledScore();

                    // Scores carry across passes, and a rule can score again on later passes. For
                    // example, scaled scores that sum to 12 together with plain scores that sum to
                    // 2 end the scan, using the scanner's current encoding.
                    if (rulesPassedCount >= 12 && ourRulesPassedCount >= 2)
                        return CreateInfo(m_docCurs.efdi());
                }
            }
        }

        return null;
    }

    private static ZenbeMex.FileFormatInfo CreateInfo(Encoding encoding)
    {
        ZenbeMex.FileFormatInfo fileFormatInfo = new ZenbeMex.FileFormatInfo();
        fileFormatInfo.ffvx(ZenbeMex.LoadFormat.Markdown);
        fileFormatInfo.ffvx(encoding);
        return fileFormatInfo;
    }

    private readonly ByteScanner m_docCurs;

    private readonly ScoreRule[] m_rules = new ScoreRule[]
    {
        new NestedDepthParser(), new ppi(), new ioa(), new fdh(), new bpc(),
        new BracketBalanceRule(), new vir()
    };
}
