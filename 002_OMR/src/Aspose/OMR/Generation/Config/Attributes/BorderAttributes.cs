/*
 * Builds border settings for generated form elements through static factory methods. Each factory
 * either copies the border fields of one element config or fills in fixed values. The block, input
 * group, custom answer sheet main and table title factories copy type, size, color and all four
 * side styles. The remaining factories set a square border and leave the side styles at the enum
 * default. Some of these also draw only an underline.
 */
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.Config.Enums;

namespace Aspose.OMR.Generation.Config.Attributes;

internal class BorderAttributes
{
	/// <summary>
	/// Border width 3 shared by Table, ForCellText, FromWriteIn and Container.
	/// </summary>
	internal const int CELLED_TEXT_BORDER = 3;

	internal BorderType BorderType { get; set; }
	internal int BorderSize { get; set; }
	internal Color BorderColor { get; set; }
	/// <summary>
	/// Set to true by FromWriteIn and Container, and by CompositeHeader when the grid header type
	/// is Underline.
	/// </summary>
	internal bool IsUnderlineOnly { get; set; }
	/// <summary>
	/// Per-side styles are filled only by the factories that copy from a config; the others keep
	/// the enum default.
	/// </summary>
	internal BorderStyle TopStyle { get; set; }
	internal BorderStyle BottomStyle { get; set; }
	internal BorderStyle LeftStyle { get; set; }
	internal BorderStyle RightStyle { get; set; }

	public BorderAttributes()
	{
	}

	/// <summary>
	/// Copies the block's own type, size, color and four side styles unchanged.
	/// </summary>
	internal static BorderAttributes FromBlock(BlockConfig blockElement)
	{
		return new BorderAttributes
		{
			BorderColor = blockElement.BorderColor,
			BorderSize = blockElement.BorderSize,
			BorderType = blockElement.BorderType,
			LeftStyle = blockElement.BorderLeftStyle,
			RightStyle = blockElement.BorderRightStyle,
			TopStyle = blockElement.BorderTopStyle,
			BottomStyle = blockElement.BorderBottomStyle
		};
	}

	/// <summary>
	/// Takes the border type from LabelBorder, while FromInputGroupInput takes it from InputBorder;
	/// all other fields are copied the same way.
	/// </summary>
	internal static BorderAttributes FromInputGroupLabel(InputGroup input)
	{
		return new BorderAttributes
		{
			BorderColor = input.BorderColor,
			BorderSize = input.BorderSize,
			BorderType = input.LabelBorder,
			LeftStyle = input.BorderLeftStyle,
			RightStyle = input.BorderRightStyle,
			TopStyle = input.BorderTopStyle,
			BottomStyle = input.BorderBottomStyle
		};
	}

	/// <summary>
	/// Produces the same values as ForCellText: square, black, width 3.
	/// </summary>
	internal static BorderAttributes Table()
	{
		return new BorderAttributes
		{
			BorderType = BorderType.Square,
			BorderColor = Color.Black,
			BorderSize = CELLED_TEXT_BORDER,
		};
	}

	internal static BorderAttributes FromInputGroupInput(InputGroup input)
	{
		return new BorderAttributes
		{
			BorderColor = input.BorderColor,
			BorderSize = input.BorderSize,
			BorderType = input.InputBorder,
			LeftStyle = input.BorderLeftStyle,
			RightStyle = input.BorderRightStyle,
			TopStyle = input.BorderTopStyle,
			BottomStyle = input.BorderBottomStyle
		};
	}

	/// <summary>
	/// Only the type is set, so size stays 0 and color stays at its default.
	/// </summary>
	internal static BorderAttributes NoBorder()
	{
		return new BorderAttributes
		{
			BorderType = BorderType.None
		};
	}

	internal static BorderAttributes ForCellText()
	{
		return new BorderAttributes
		{
			BorderType = BorderType.Square,
			BorderColor = Color.Black,
			BorderSize = CELLED_TEXT_BORDER,
		};
	}

	internal static BorderAttributes FromCustomAnswerSheetMain(CustomAnswerSheetConfig answerSheet)
	{
		return new BorderAttributes
		{
			BorderType = answerSheet.BorderType,
			BorderColor = answerSheet.BorderColor,
			BorderSize = answerSheet.BorderSize,
			LeftStyle = answerSheet.BorderLeftStyle,
			RightStyle = answerSheet.BorderRightStyle,
			TopStyle = answerSheet.BorderTopStyle,
			BottomStyle = answerSheet.BorderBottomStyle
		};
	}

	/// <summary>
	/// Same square, black, width-3 border as ForCellText, but drawn as an underline only; Container
	/// returns the same values.
	/// </summary>
	internal static BorderAttributes FromWriteIn(WriteInConfig config)
	{
		return new BorderAttributes()
		{
			BorderType = BorderType.Square,
			BorderColor = Color.Black,
			BorderSize = CELLED_TEXT_BORDER,
			IsUnderlineOnly = true
		};
	}

	/// <summary>
	/// Row borders keep the sheet's color and size but are always square and carry no side styles,
	/// unlike FromCustomAnswerSheetMain.
	/// </summary>
	internal static BorderAttributes FromCustomAnswerSheetRow(CustomAnswerSheetConfig answerSheet)
	{
		return new BorderAttributes
		{
			BorderType = BorderType.Square,
			BorderColor = answerSheet.BorderColor,
			BorderSize = answerSheet.BorderSize
		};
	}

	internal static BorderAttributes FromTableTitle(TableTitleConfig titleAttributes)
	{
		return new BorderAttributes()
		{
			BorderType = titleAttributes.BorderType,
			BorderColor = titleAttributes.BorderColor,
			BorderSize = titleAttributes.BorderSize,
			LeftStyle = titleAttributes.BorderLeftStyle,
			RightStyle = titleAttributes.BorderRightStyle,
			TopStyle = titleAttributes.BorderTopStyle,
			BottomStyle = titleAttributes.BorderBottomStyle
		};
	}

	/// <summary>
	/// Header borders are a fixed square black line of width 1, thinner than the width 3 used for
	/// cell text.
	/// </summary>
	internal static BorderAttributes FromTableHeader(TableHeaderConfig header)
	{
		return new BorderAttributes
		{
			BorderType = BorderType.Square,
			BorderSize = 1,
			BorderColor = Color.Black
		};
	}

	internal static BorderAttributes Container(ContainerConfig config)
	{
		return new BorderAttributes
		{
			BorderType = BorderType.Square,
			BorderColor = Color.Black,
			BorderSize = CELLED_TEXT_BORDER,
			IsUnderlineOnly = true
		};
	}

	/// <summary>
	/// For example, header type Underline yields an underline-only border with the grid's header
	/// color and size; any other header type draws the full square.
	/// </summary>
	internal static BorderAttributes CompositeHeader(CompositeGridConfig grid)
	{
		return new BorderAttributes
		{
			BorderType = BorderType.Square,
			BorderColor = grid.HeaderBorderColor,
			BorderSize = grid.HeaderBorderSize,
			IsUnderlineOnly = grid.HeaderType == GridHeaderTypeEnum.Underline
		};
	}
}
