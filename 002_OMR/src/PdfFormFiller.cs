/*
 * Subclasses the recognition engine so that values from a form take part in bubble-field
 * recognition. Whenever a recognizer is applied, its BubbleEvaluated and ElementProcessed events
 * are hooked to handlers that look up fields in formHolder.formFields by name. Keys are built as
 * "Left_Top_Name" for an element and "Left_Top" for a single bubble. A matching field can set a
 * bubble's filled state while it is being read. After a field element is processed, its value is
 * written into a recognized question or bubble, or added as a separate answer record.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using Aspose.OMR.Api.Plugins;
using Aspose.OMR.Buffers;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Enums;
using Aspose.OMR.Recognition.Recognizers.Elements;
using DraneZo.Forms;

internal sealed class PdfFormFiller : RecognitionEngine, IFormFiller
{
	private PdfFormHolder formHolder;

	internal PdfFormFiller(PdfFormHolder localStorage, OmrPage page, PageResources resources, string sheetPath, string outputPath, PoolFactory pool, List<PluginContent> pluginContents, FormValidationLogic formValidationLogic, bool value)
		: base(page, resources, sheetPath, outputPath, pluginContents, pool, formValidationLogic, value)
	{
		formHolder = localStorage;
	}

	/// <summary>
	/// Returns the identifier of the first type in the chain that matches; tests run in this order,
	/// so a type deriving from an earlier one takes that earlier branch. Any other type yields an
	/// empty string.
	/// </summary>
	internal static string DescribeElement(IOmrElement element)
	{
		if (!(element is BarcodeElement))
		{
			if (!(element is BubbleElement))
			{
				if (!(element is BubbleQuestion))
				{
					if (!(element is QuestionResult))
					{
						if (!(element is Question2))
						{
							if (!(element is AnswerRecord))
							{
								if (!(element is QuestionElement))
								{
									if (!(element is QuestionScoreElement))
									{
										return string.Empty;
									}
									return (element as QuestionScoreElement).GetElementId();
								}
								return (element as QuestionElement).GetLabel();
							}
							return (element as AnswerRecord).GetQuestionName();
						}
						return (element as Question2).GetKey();
					}
					return (element as QuestionResult).GetId();
				}
				return (element as BubbleQuestion).GetId();
			}
			return (element as BubbleElement).GetId();
		}
		return (element as BarcodeElement).GetName();
	}

	/// <summary>
	/// Gives the form field name of an element, for example Left 10, Top 20, Name "Q1" becomes
	/// "10_20_Q1". Callers cast to OmrElement to pick this overload over the IOmrElement one.
	/// </summary>
	internal static string DescribeElement(OmrElement element)
	{
		return FormattableStringFactory.Create("{0}_{1}_{2}", element.Left, element.Top, element.Name).ToString();
	}

	/// <summary>
	/// Builds a bubble's field name from its position, for example Left 120, Top 340 becomes
	/// "120_340"; this must match the names in the form and the bubbles' UniqueName.
	/// </summary>
	internal static string DescribeCell(BubbleData pointChoose)
	{
		return FormattableStringFactory.Create("{0}_{1}", pointChoose.Left, pointChoose.Top).ToString();
	}

	internal static Rectangle CellRectangle(BubbleData pointChoose, int? dualPointWidth, int? dualPointHeight)
	{
		Point location = new Point(pointChoose.Left, pointChoose.Top);
		// The bubble's own size wins, otherwise the field-wide size is used, otherwise 0. For
		// example, a null BubbleWidth with dualPointWidth 30 gives a width of 30.
		int valueOrDefault = (pointChoose.BubbleWidth ?? dualPointWidth).GetValueOrDefault();
		int? num = pointChoose.BubbleHeight;
		return new Rectangle(location, new Size(valueOrDefault, num ?? dualPointHeight.GetValueOrDefault()));
	}

	/// <summary>
	/// Public member hiding the base one; it forwards unchanged.
	/// </summary>
	public new void Recalculate(ref RecognitionResult result, int option)
	{
		base.Recalculate(ref result, option);
	}

	public new RecognitionResult Recognize(int option)
	{
		return base.Recognize(option);
	}

	/// <summary>
	/// The handlers are attached before the base recalculation runs, because the events fire during
	/// it.
	/// </summary>
	protected override void ApplyRecalculation(BaseRecognizer recognizer, ref RecognitionResult a, int b, bool c)
	{
		if (recognizer is IRecognizer bubbleRecognizer)
		{
			bubbleRecognizer.BubbleEvaluated += OnBubbleEvaluated;
		}
		if (recognizer is CompletedRecognizer completedRecognizer)
		{
			completedRecognizer.ElementProcessed += OnElementProcessed;
		}
		base.ApplyRecalculation(recognizer, ref a, b, c);
	}

	/// <summary>
	/// Subscribes the handlers, then calls the recognizer itself rather than the base
	/// implementation.
	/// </summary>
	protected override void ApplyRecognizer(BaseRecognizer recognizer, ref RecognitionResult a, int option)
	{
		if (recognizer is IRecognizer bubbleRecognizer)
		{
			bubbleRecognizer.BubbleEvaluated += OnBubbleEvaluated;
		}
		if (recognizer is CompletedRecognizer completedRecognizer)
		{
			completedRecognizer.ElementProcessed += OnElementProcessed;
		}
		recognizer.Recognize(ref a, option);
	}

	/// <summary>
	/// When no form field has the element's name, the result is left unchanged. Otherwise an answer
	/// record is added only if both the question fill and the bubble fill return false.
	/// </summary>
	private void OnElementProcessed(BubbleFieldElement element, ref RecognitionResult result)
	{
		string name = DescribeElement((OmrElement)element);
		Field field = formHolder.formFields.FirstOrDefault((Field candidate) => candidate != null && candidate.Name != null && name.Equals(candidate.Name));
		if (field != null && !TryFillQuestion(element, result, field) && !TryFillBubbles(element, result, formHolder.formFields, field))
		{
			result.OmrElements.Add(new AnswerRecord(field.Value, element.Name));
			if (result.Images != null && result.Images.Count != 0 && result.Images.FirstOrDefault((Bitmap i) => i.Tag.Equals(element.Name)) is var image && image != null)
			{
				result.Images.Remove(image);
			}
		}
	}

	private bool TryFillQuestion(BubbleFieldElement element, RecognitionResult result, Field field)
	{
		// Only the first element with this question name is tried; if that element is not a
		// BubbleQuestion, the method returns false even when a later one is.
		BubbleQuestion question = result.OmrElements.FirstOrDefault((IOmrElement e) => element.Name.Equals(e.QuestionName)) as BubbleQuestion;
		if (question == null)
		{
			return false;
		}
		// Only the first bubble valued ☒ receives the form value.
		Bubble bubble = question.GetBubbles().FirstOrDefault((Bubble candidate) => candidate.Value == "☒");
		if (bubble == null)
		{
			return false;
		}
		bubble.Value = field.Value;
		return true;
	}

	private bool TryFillBubbles(BubbleFieldElement element, RecognitionResult result, IList<Field> fields, Field field)
	{
		// With no bubbles, false sends the caller to its answer-record fallback.
		if (element.Bubbles == null || element.Bubbles.Count == 0)
		{
			return false;
		}
		bool flag = false;
		// A blank form value counts as handled, so nothing is written and no record is added.
		if (string.IsNullOrWhiteSpace(field.Value))
		{
			return true;
		}
		foreach (BubbleData choose in element.Bubbles)
		{
			string name = DescribeCell(choose);
			// The first form field carrying this bubble's name is used; with none the bubble counts as unchecked.
			Field cell = fields.FirstOrDefault((Field candidate) => candidate != null && candidate.Name != null && candidate.Name.Equals(name));
			if (cell == null || !IsChecked(cell))
			{
				// A missing or unchecked cell also sets the flag. The method therefore returns
				// false only when every cell is checked and no recognized bubble has a matching
				// UniqueName.
				flag = true;
				continue;
			}
			foreach (IOmrElement omrElement in result.OmrElements)
			{
				if (omrElement is BubbleQuestion question && question.GetBubbles() != null && question.GetBubbles().Count != 0)
				{
					foreach (Bubble item in question.GetBubbles())
					{
						if (item.UniqueName != name)
						{
							continue;
						}
						// Every bubble with this name, across all questions, takes the whole field
						// value.
						item.Value = field.Value;
						flag = true;
					}
				}
			}
		}
		return flag;
	}

	/// <summary>
	/// Overrides the threshold result only when a form field has the bubble's UniqueName; otherwise
	/// the image-based filled state stands.
	/// </summary>
	private void OnBubbleEvaluated(ref Bubble element)
	{
		string name = element.UniqueName;
		Field field = formHolder.formFields.FirstOrDefault((Field candidate) => candidate != null && candidate.Name != null && name.Equals(candidate.Name));
		if (field != null)
		{
			element.IsFilled = IsChecked(field);
		}
	}

	private bool IsChecked(Field field)
	{
		// Exact, case-sensitive matches only, so "yes" or a null value counts as unchecked.
		return "◉".Equals(field.Value) || "Yes".Equals(field.Value);
	}
}
