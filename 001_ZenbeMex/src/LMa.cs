/*
 * Counts the items that a content tree reports. d creates a fresh counter, hands it to content.d,
 * which calls back the JMa members, and returns the total. Key lookups default to empty text. The
 * key-and-style callback adds the length of listSource.h's array, the text-and-style callback adds
 * one, and text adds its segment count.
 */
using ZenbeMex;
using ZenbeMex.Fonts;

internal sealed class LMa : JMa
{
    private readonly eJa listSource;
    private readonly yOa textSource;
    private int count;

    private LMa(eJa listSource, yOa textSource)
    {
        this.listSource = listSource;
        this.textSource = textSource;
        this.count = 0;
    }

    internal static int d(EOa content, eJa listSource, yOa textSource)
    {
        LMa counter = new LMa(listSource, textSource);
        content.d(counter);
        return counter.count;
    }

    void JMa.JMa1RIa(string key)
    {
        string text = this.textSource.xOa1RIl(key, string.Empty);
        this.CountSegments(text);
    }

    void JMa.JMa1RIc(string text, NumberStyle numberStyle)
    {
        this.count++;
    }

    void JMa.JMa1RId(string key, string text, NumberStyle numberStyle)
    {
        int[] items = this.listSource.h(key);
        this.count += items.Length;
    }

    void JMa.JMa1RIb(string text)
    {
        this.CountSegments(text);
    }

    private void CountSegments(string text)
    {
        // Counts maximal runs of characters for which VO.R holds. If R holds for a, b and c but
        // not for the spaces in "ab  c", the runs ab and c give 2. Empty text adds 0.
        int segments = 0;
        int index = 0;
        while (index < text.Length)
        {
            int start = index;
            while (index < text.Length && VO.R(text[index]))
            {
                index++;
            }

            if (index - start > 0)
            {
                segments++;
            }

            while (index < text.Length && !VO.R(text[index]))
            {
                index++;
            }
        }

        this.count += segments;
    }
}
