/*
 * Mutable event data carrying a message, a percent value and a RenderState3; a new instance starts
 * with a null message, 0 and the default state, and SetPercent accepts any double without range
 * checks.
 */
using System;

internal sealed class ProgressEventArgs : EventArgs
{
    private string message;

    private double percent;

    private RenderState3 state;

    public ProgressEventArgs()
    {
    }

    public string GetMessage()
    {
        return message;
    }

    public void SetMessage(string message)
    {
        this.message = message;
    }

    public double GetPercent()
    {
        return percent;
    }

    public void SetPercent(double percent)
    {
        this.percent = percent;
    }

    public RenderState3 GetState()
    {
        return state;
    }

    public void SetState(RenderState3 state)
    {
        this.state = state;
    }
}
