/*
 * Replays loaded drawing steps for one page input against a shared operation context. RenderPage
 * swaps in the input, sets the page transform and composes the full transform. It then applies
 * each step through the active strategy and restores the previous input afterwards. Run loads and
 * resets the steps that RenderPage then enumerates.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class PageRotator
{
  private readonly StepEnumerator steps;
  private readonly OperationContext context;

  public PageRotator(OperationContext context, StepEnumerator steps)
  {
    this.context = context;
    this.steps = steps;
  }

  public void Run(DocumentNode2 node)
  {
    this.steps.Load(node);
    this.steps.Reset();
  }

  internal void RenderPage(EntryInput input, in AffineMatrix transform)
  {
    EntryInput previous = this.context.GetInput();
    // A FormatException anywhere stops the page early, and the finally block restores the previous
    // input in every case.
    try
    {
      this.context.SetInput(input);
      this.context.GetGraphicsState().SetPageTransform(input.GetTransform());
      this.ApplyTransform(input, transform);
      StrategySelector selector = new StrategySelector();
      while (this.steps.MoveNext())
      {
        // A LayoutException skips only the current step; the loop continues with the next one.
        try
        {
          selector.GetActiveStrategy().Apply(this.steps.Current, selector);
        }
        catch (LayoutException ex)
        {
        }
      }
    }
    catch (FormatException ex)
    {
    }
    finally
    {
      this.context.SetInput(previous);
    }
  }

  private void ApplyTransform(EntryInput input, in AffineMatrix transform)
  {
    AffineMatrix pageTransform = this.context.GetGraphicsState().GetPageTransform();
    AffineMatrix rotation = this.CreateRotationMatrix(input);
    AffineMatrix combined = this.context.GetGraphicsState().GetTransform().Clone();
    // The result is the current transform, then the page transform, the rotation and the caller's
    // transform, each appended after the previous.
    combined.Multiply(pageTransform, MatrixOrder.Append);
    combined.Multiply(rotation, MatrixOrder.Append);
    combined.Multiply(transform, MatrixOrder.Append);
    this.context.GetGraphicsState().SetTransform(combined);
  }

  private AffineMatrix CreateRotationMatrix(EntryInput input)
  {
    // Only 0, 90, 180 and 270 are accepted; each matrix keeps identity scale terms and only
    // translates, by the page height, the width or both.
    switch (this.context.GetGraphicsState().GetRotation())
    {
      case 0:
        return new AffineMatrix();
      case 90:
        return new AffineMatrix(1f, 0.0f, 0.0f, 1f, 0.0f, (float) input.GetHeight());
      case 180:
        return new AffineMatrix(1f, 0.0f, 0.0f, 1f, (float) input.GetWidth(), (float) input.GetHeight());
      case 270:
        return new AffineMatrix(1f, 0.0f, 0.0f, 1f, (float) input.GetWidth(), 0.0f);
      default:
        throw new InvalidOperationException(StringTable.GetString(1246906473));
    }
  }
}
