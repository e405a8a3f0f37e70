namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Kind of a layout element, written as "element_type" in the JSON markup.
    /// </summary>
    public enum ConfigType
    {
        Answer,
        AnswerSheet,
        Barcode,
        Block,
        BubbleArray,
        CheckBox,
        ChoiceBox,
        ChoiceBoxAnswer,
        Column,
        CompositeGrid,
        Container,
        Content,
        CustomAnswerSheet,
        CustomRow,
        CustomTrigger,
        EmptyLine,
        Grid,
        Header,
        Image,
        InputGroup,
        Page,
        Paragraph,
        PositionedBlock,
        Question,
        ScoreAnswer,
        ScoreGroup,
        ScoreHeader,
        ScoreQuestion,
        Table,
        TableAnswer,
        TableContent,
        TableHeader,
        TableTitle,
        Template,
        Text,
        VerticalChoiceBox,
        WriteIn
    }
}
