/*
 * Holds four doubles, each with its own getter and setter. All start at 0.0, and no setter
 * validates its value or touches another field, so each can change independently of the rest;
 * callers must set every value they need before reading it.
 */
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
namespace ZenbeMex
{
    internal sealed class QuadValues
    {
        private double first;

        private double second;

        private double third;

        private double fourth;

        internal double GetFirstValue()
        {
            return first;
        }

        internal void SetFirstValue(double value)
        {
            first = value;
        }

        internal double GetSecondValue()
        {
            return second;
        }

        internal void SetSecondValue(double value)
        {
            second = value;
        }

        internal double GetThirdValue()
        {
            return third;
        }

        internal void SetThirdValue(double value)
        {
            third = value;
        }

        internal double GetFourthValue()
        {
            return fourth;
        }

        internal void SetFourthValue(double value)
        {
            fourth = value;
        }
    }
}
