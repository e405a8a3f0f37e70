using System;

namespace ZenbeMex
{
    /// <summary>
    /// Specifies the style type.
    /// </summary>
    public enum StyleType
    {
        /// <summary>
        /// A paragraph style.
        /// </summary>
        Paragraph = 1,

        /// <summary>
        /// A character style.
        /// </summary>
        Character = 2,

        /// <summary>
        /// A table style.
        /// </summary>
        Table = 3,

        /// <summary>
        /// A list style.
        /// </summary>
        List = 4
    }
    #region 3.7.3
    /// <summary>
    /// Specifies the alignment of tab stop in relation to text.
    /// </summary>
    public enum TabAlignment
    {
        /// <summary>
        /// Tab stop indicates the left edge of text at the tab position.
        /// </summary>
        Left	= 0,
        
        /// <summary>
        /// Tab stop indicates the center of the text at the tab position.
        /// </summary>
        Center	= 1,

        /// <summary>
        /// Tab stop indicates the right edge of the text at the tab position.
        /// </summary>
        Right	= 2,

        /// <summary>
        /// Tab stop indicates where decimal separator character (representing fractional part 
        /// of number e.g. '.') aligns in resulting text. This is widely used for properly aligning 
        /// lists of numbers with varying fractional parts.
        /// </summary>
        Decimal = 3,

        /// <summary>
        /// Tab stop paragraph-based reference tool that indicates a vertical bar to be placed at this location 
        /// as paragraph text is specified.
        /// </summary>
        Bar = 4,

        /// <summary>
        /// Tab stop indicates the left edge of text at list position in numbered or bulleted list.
        /// </summary>
        List = 6,

        /// <summary>
        /// Clears tab stop on defined tab position.
        /// </summary>
        Clear = 7
    }

    /// <summary>
    /// Specifies the type of the line displayed before a tab.
    /// </summary>
    public enum TabLeader
    {
        /// <summary>
        /// No line.
        /// </summary>
        None	= 0,

        /// <summary>
        /// Dotted line.
        /// </summary>
        Dots	= 1,

        /// <summary>
        /// Dashed line.
        /// </summary>
        Dashes	= 2,
        
        /// <summary>
        /// Single line.
        /// </summary>
        Line	= 3,

        /// <summary>
        /// Thick line.
        /// </summary>
        Heavy	= 4,

        /// <summary>
        /// Middle dot.
        /// </summary>
        MiddleDot = 5
    }
    #endregion


    #region 3.7.4

    /// <summary>
    /// Specifies the special visual effects to apply to Microsoft Word text.
    /// </summary>
    public enum TextEffect
    {
        /// <summary>
        /// Indicates that no special visual effect will be applied to the text.
        /// </summary>
        None		= 0,
    
        /// <summary>
        /// A blinking background will be applied to the text.
        /// </summary>
        LasVegasLights = 1,

        /// <summary>
        /// Applies a blinking blue background will be applied to the text.
        /// </summary>
        BlinkingBackground = 2,

        /// <summary>
        /// Applies sparkles dancing around the text.
        /// </summary>
        SparkleText	= 3,

        /// <summary>
        /// A marquee of black dashes will be applied outside the 
        /// border of a selected area, moving around this area.
        /// </summary>
        MarchingBlackAnts = 4,

        /// <summary>
        /// A marquee of red dashes will be applied outside the 
        /// border of a selected area, moving around this area.
        /// </summary>
        MarchingRedAnts = 5,

        /// <summary>
        /// A shimmering gradient will be transposed over the text.
        /// </summary>
        Shimmer		= 6
    }
    #endregion

    #region 3.7.5

    /// <summary>
    /// Represents text orientation of text in a shape (Open office only).
    /// </summary>
    public enum TextOrientation
    {
        /// <summary>
        /// Text is horizontal.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Text is downward.
        /// </summary>
        Downward = 1,
        /// <summary>
        /// Text is upward.
        /// </summary>
        Upward = 3,
        /// <summary>
        /// Text is far east and horizontal rotated.
        /// </summary>
        HorizontalRotatedFarEast = 4,
        /// <summary>
        /// Text is far east and vertical.
        /// </summary>
        VerticalFarEast = 5,
        /// <summary>
        /// Text is far east and vertical and rotated.
        /// </summary>
        VerticalRotatedFarEast = 7,
    }

    /// <summary>
    /// The members take implicit values from 0 (Glow) to 5 (Reflection) in declaration order, so
    /// inserting or reordering a member renumbers every member after it. Any stored or serialized
    /// integer would then map to a different effect. Without a Flags attribute these values are not
    /// distinct bits, so OR-ing two members can produce another member's value rather than a
    /// combination. For example, Fill | Shadow gives 1 | 2 = 3, which is Outline.
    /// </summary>
    public enum TextDmlEffect
    {
        /// <summary>
        /// Glow is 0 and so equals default(TextDmlEffect). A field that is never assigned reads as
        /// Glow, not as "no effect", because the enum has no such member.
        /// </summary>
        Glow,
        Fill,
        Shadow,
        Outline,
        /// <summary>
        /// This member's value is 4. Its name cannot start with a digit, so the "3D" part comes at
        /// the end.
        /// </summary>
        Effect3D,
        Reflection,
    }
    #endregion

    /// <summary>
    /// The values are implicit: Text is 0, Image is 1 and None is 2. So default(WatermarkType), and
    /// any field that is never assigned, is Text, not None. Code that treats a zero value as "no
    /// watermark" would read it as a text watermark instead. None is the member that clears a
    /// watermark already on a document. Keep the order fixed, because moving None to the top would
    /// make 0 mean "reset" and would change the value stored for Text and Image.
    /// </summary>
    public enum WatermarkType
    {
        /// <summary>
        /// Text watermark.
        /// </summary>
        Text,

        /// <summary>
        /// Image watermark.
        /// </summary>
        Image,

        /// <summary>
        /// No watermark. Reset a watermark previously configured on a document.
        /// </summary>
        None,
    }

    /// <summary>
    /// Specifies the position of a watermark relative to the page.
    /// </summary>
    public enum WatermarkLayout
    {
        /// <summary>
        /// Horizontal watermark.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Diagonal watermark.
        /// </summary>
        Diagonal = 315,
    }

    /// <summary>
    /// Specifies the actions of the visitors.
    /// </summary>
    public enum VisitorAction
    {
        /// <summary>
        /// Continue normal enumeration.
        /// </summary>
        Continue,

        /// <summary>
        /// If the current node is composite (e.g. building block or group shape), skip the child nodes 
        /// and visit the next sibling of this node.
        /// </summary>
        SkipThisNode,

        /// <summary>
        /// Stops enumeration.
        /// </summary>
        Stop
    }

    /// <summary>
    /// Specifies possible warnings.
    /// </summary>
    [Flags]
    public enum WarningType
    {
        /// <summary>
        /// Data loss category.
        /// </summary>
        DataLossCategory = 0x000000FF,

        /// <summary>
        /// Data loss.
        /// </summary>
        DataLoss = 0x00000001,

        /// <summary>
        /// Major formatting loss category.
        /// </summary>
        MajorFormattingLossCategory = 0x0000FF00,

        /// <summary>
        /// Major formatting loss.
        /// </summary>
        MajorFormattingLoss = 0x00000100,

        /// <summary>
        /// Minor formatting loss category.
        /// </summary>
        MinorFormattingLossCategory = 0x00FF0000,

        /// <summary>
        /// Minor formatting loss.
        /// </summary>
        MinorFormattingLoss = 0x00010000,

        /// <summary>
        /// Font substitution.
        /// </summary>
        FontSubstitution = 0x00020000,

        /// <summary>
        /// Font embedding.
        /// </summary>
        FontEmbedding = 0x00040000,

        /// <summary>
        /// Unexpected content category.
        /// </summary>
        UnexpectedContentCategory = 0x0F000000,

        /// <summary>
        /// Unexpected content.
        /// </summary>
        UnexpectedContent = 0x01000000,

        /// <summary>
        /// Hint.
        /// </summary>
        Hint = 0x10000000,
    }
}
