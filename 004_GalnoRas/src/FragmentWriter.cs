using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;

/// <summary>
/// Represents fragment output handler
/// </summary>
internal sealed class FragmentWriter : SearchOutputWriter
{
    /// <summary>
    /// Representes max words prefix count
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int maxWordsPrefixCount;
    /// <summary>
    /// Represents punctuation threshold word count
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int punctuationThresholdWordCount;
    /// <summary>
    /// Represents max words count for fragment buffer
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int maxWordsCount;
    /// <summary>
    /// Represents prefix
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string prefix;
    /// <summary>
    /// Represents sufix
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string sufix;
    /// <summary>
    /// Represents current fragment building container
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FragmentContainer currentFragment;
    /// <summary>
    /// Represents fragment output container list
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<FragmentContainer> fragmentContainers;
    /// <summary>
    /// Represents buffer for words prefix store
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Queue<string> wordsBuffer;
    /// <summary>
    /// Counts words in words prefix store
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int prefixWordCount;
    /// <summary>
    /// Counts words in words postfix store
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int postfixWordCount;
    /// <summary>
    /// Counts words in words buffer
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int bufferedWordCount;
    /// <summary>
    /// Represents flag whether to fill words postfix store
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int collectingPostfix;
    /// <summary>
    /// Represents last token type
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SegmentKind lastTokenType;
    /// <summary>
    /// Represents token string buffer
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StringBuilder tokenBuffer=new StringBuilder();
    /// <summary>
    /// The caller owns fragmentContainers, and every finished fragment is appended to it. The queue
    /// is presized to maxWordsCount.
    /// </summary>
    public FragmentWriter(int maxWordsPrefixCount, int punctuationThresholdWordCount, int maxWordsCount, OutputFormat outputFormat, string prefix, string sufix, List<FragmentContainer> fragmentContainers) : base(outputFormat)
    {
        this.maxWordsPrefixCount=maxWordsPrefixCount;
        this.punctuationThresholdWordCount=punctuationThresholdWordCount;
        this.maxWordsCount=maxWordsCount;
        this.prefix=prefix;
        this.sufix=sufix;
        this.fragmentContainers=fragmentContainers;
        wordsBuffer=new Queue<string>(maxWordsCount);
    }
    
    public override void Dispose()
    {
    }
    
    /// <summary>
    /// Returns a snapshot, so fragments added afterwards are not included.
    /// </summary>
    public FragmentContainer[] GetFragments()
    {
        return fragmentContainers.ToArray();
    }
    
    public override bool IsReady => true;
    
    /// <summary>
    /// In plain text a hit is wrapped in prefix and sufix, while other formats append the token
    /// unchanged. Setting Hit here makes the next Reset treat this token as a hit.
    /// </summary>
    public override void SetReady(string token)
    {
        if(OutputFormat==OutputFormat.PlainText)
        {
            // Add prefix
            tokenBuffer.Append(prefix);
            // Add token
            tokenBuffer.Append(token);
            // Add sufix
            tokenBuffer.Append(sufix);
        }
        else
        {
            // Add token
            tokenBuffer.Append(token);
        }
        // Set last token type
        lastTokenType=SegmentKind.Hit;
    }
    
    public override void SetOutputFormat(string token)
    {
        // Add token
        tokenBuffer.Append(token);
        // Set last token type
        lastTokenType=SegmentKind.Text;
    }
    
    /// <summary>
    /// Opening text is kept only for HTML output.
    /// </summary>
    public override void Open(string text)
    {
        if(OutputFormat==OutputFormat.Html)
        {
            // Add token
            tokenBuffer.Append(text);
        }
    }
    
    public override void Write(string text)
    {
        // Add token
        tokenBuffer.Append(text);
    }
    
    public override void Rename(string index)
    {
        // Start new fragment
        currentFragment=new FragmentContainer(index);
    }
    
    /// <summary>
    /// Buffered words are written out only after a hit has been seen. Before that, prefix words are
    /// not added to this fragment, and Rename must already have set currentFragment.
    /// </summary>
    public override void Flush()
    {
        // Give posibility to collect words postifx
        if(collectingPostfix==1)
        {
            // Clear words buffer
            FlushBuffer();
        }
        else
        {
            // Drop unused words prefix
            wordsBuffer.Clear();
            prefixWordCount=0;
            bufferedWordCount=0;
        }

        // Add current fragment to fragment collection
        fragmentContainers.Add(currentFragment);
        currentFragment=null;
    }
    
    /// <summary>
    /// Moves each finished token into the queue. Before a hit, the queue keeps a sliding prefix of
    /// at most maxWordsPrefixCount tokens; for example, with 3 the fourth plain token drops the
    /// oldest. The hit token itself switches to postfix mode and is not counted as prefix.
    /// </summary>
    public override void Reset()
    {
        // Form new token
        string token=tokenBuffer.ToString();
        // Clear token buffer
        tokenBuffer.Length=0;

        // Enqueue token to words prefix or buffer
        wordsBuffer.Enqueue(token);
        // Increment words buffer size
        bufferedWordCount++;
        // Check current word collecting - prefix
        if(collectingPostfix==0)
        {
            // If this token after HIT token then get it as words postfix
            if(lastTokenType==SegmentKind.Hit)
            {
                // Swith to words postfix state
                collectingPostfix=1;
            }
            else
            {
                // Increment words prefix length
                prefixWordCount++;
                // Check words prefix length for greater than maximal length
                if(prefixWordCount>maxWordsPrefixCount)
                {
                    // Clear words prefix store
                    wordsBuffer.Dequeue();
                    // The prefix count and the buffer count drop together, which keeps
                    // bufferedWordCount equal to the queue length.
                    prefixWordCount--;
                    bufferedWordCount--;
                }
            }
        }
        else // Current word collecting - postfix
        {
            // If current token is a new HIT
            if(lastTokenType==SegmentKind.Hit)
            {
                // Another hit restarts the postfix count, so a fragment keeps growing around hits
                // that are close together.
                postfixWordCount=0;
            }
            else
            {
                // For example, with a threshold of 5 and maxWordsCount of 20, the fifth plain
                // token after the last hit flushes, unless the queue reaches 20 tokens first.
                postfixWordCount++;
            }

            // When reached punctuation threshold or max count of words
            if(postfixWordCount>=punctuationThresholdWordCount || bufferedWordCount>=maxWordsCount)
            {
                // Flush tokens buffer
                FlushBuffer();
            }
        }
    }

    /// <summary>
    /// To send collected words form buffer to the fragment.
    /// </summary>
    private void FlushBuffer()
    {
        // Iterate words prefix and buffered postfix 
        foreach(string t in wordsBuffer)
        {
            // Add token to the fragment
            tokenBuffer.Append(t);
        }

        // Clear words buffer
        wordsBuffer.Clear();

        // Form new token
        string token=tokenBuffer.ToString();
        // Clear word store
        tokenBuffer.Length=0;
        // Add word to fragment
        currentFragment.AddFragment(token);

        // Reset counters 
        prefixWordCount=0;
        // Each flush adds one text piece to currentFragment. The next token then starts a new
        // prefix window.
        postfixWordCount=0;
        bufferedWordCount=0;

        // Sound to start excuting word prefix
        collectingPostfix=0;
    }
}
