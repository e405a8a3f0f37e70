namespace ZenbeMex.Shared
{
    /// <summary>
    /// Represents conditions for switching dashing of path.
    /// </summary>
    internal sealed partial class V4a
    {
        /// <summary>
        /// All flags start false and the state holds its default value until Reset or a Set* call.
        /// </summary>
        public V4a()
        {
        }

        /// <summary>
        /// Resets the state for start new dash sequence.
        /// </summary>
        internal void Reset()
        {
            isYStart = false;
            startToggled = false;
            isYEnd = false;
            endToggled = false;

            canResetState = true;
            state = a.LinearDistance;
        }

        /// <summary>
        /// Updates flag for linear switching.
        /// </summary>
        internal void UpdateLinearState()
        {
            // A Set* call clears canResetState, so the first update after it keeps the switch
            // state; later updates fall back to linear distance.
            if (canResetState)
                state = a.LinearDistance;

            // Re-arming here means a switch state lasts for exactly one UpdateLinearState call.
            canResetState = true;
        }

        /// <summary>
        /// Updates flags for start x switching.
        /// </summary>
        internal void StartXSwitch()
        {
            // Each start switch returns to linear distance and flips startToggled, so two starts
            // in a row cancel out.
            state = a.LinearDistance;
            startToggled = !startToggled;
            isYStart = false;
        }

        /// <summary>
        /// Updates flags for start y switching.
        /// </summary>
        internal void StartYSwitch()
        {
            state = a.LinearDistance;
            startToggled = !startToggled;
            isYStart = true;
        }

        /// <summary>
        /// Updates flags for end x or y switching.
        /// </summary>
        internal void EndSwitch(bool isY)
        {
            // The end axis is overwritten, not accumulated; only the last end switch is compared
            // with the start axis.
            state = a.LinearDistance;
            endToggled = !endToggled;
            isYEnd = isY;
        }

        /// <summary>
        /// Sets conditions for performing the x switching.
        /// </summary>
        internal void SetXSwitch()
        {
            // Reset runs first so the toggles and axis flags of the previous sequence do not leak
            // into the new switch.
            Reset();
            state = a.XSwitch;
            canResetState = false;
        }

        /// <summary>
        /// Sets conditions for performing the y switching.
        /// </summary>
        internal void SetYSwitch()
        {
            Reset();
            state = a.YSwitch;
            canResetState = false;
        }

        /// <summary>
        /// Sets conditions for end dashing.
        /// </summary>
        internal void SetEnd()
        {
            Reset();
            state = a.End;
            canResetState = false;
        }

        /// <summary>
        /// Indicates linear end of dashing in the linear state.
        /// </summary>
        internal bool IsEndLinear()
        {
            // Linear end is reported only after a y start or a y end has been seen; pure x
            // switching never ends linearly.
            if (state != a.LinearDistance || !(isYStart || isYEnd))
                return false;

            // With both flags toggled, the end is linear only when start and end were on the same
            // axis; an untoggled side always counts as linear.
            return !startToggled || !endToggled || isYStart == isYEnd;
        }

        /// <summary>
        /// Returns whether the switching was started by y.
        /// </summary>
        internal bool IsYSwitch()
        {
            return isYStart;
        }

        /// <summary>
        /// Returns current switching state.
        /// </summary>
        internal b5a GetState()
        {
            switch (state)
            {
                case a.XSwitch:
                    return b5a.XSwitch;
                case a.YSwitch:
                    return b5a.YSwitch;
                case a.End:
                    return b5a.End;
                default:
                    // The default branch covers only the linear distance state, refined into
                    // EndLinear when the axis flags allow it.
                    if (!IsEndLinear())
                        return b5a.LinearDistance;

                    return b5a.EndLinear;
            }
        }

        /// <summary>
        /// Specifies whether the switching was started by y.
        /// </summary>
        private bool isYStart;
        /// <summary>
        /// Toggled on each start of switching.
        /// </summary>
        private bool startToggled;
        /// <summary>
        /// Specifies whether the switching was ended by y.
        /// </summary>
        private bool isYEnd;
        /// <summary>
        /// Toggled on each end of switching.
        /// </summary>
        private bool endToggled;

        /// <summary>
        /// Specifies current dashing state.
        /// </summary>
        private a state;
        /// <summary>
        /// Specifies whether the state may return to linear.
        /// </summary>
        private bool canResetState;
    }
}
