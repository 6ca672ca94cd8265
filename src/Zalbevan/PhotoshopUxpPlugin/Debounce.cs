namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;
    using System.Threading;

    /// <summary>
    /// Runs the action once, a fixed delay after the last EnqueueRunAction call, with the last
    /// argument given.
    /// </summary>
    public class Debounce
    {
        private const Int32 DelayMilliseconds = 300;

        private readonly Action<String> _action;
        private readonly Timer _timer;
        private String _argument;

        public Debounce(Action<String> action)
        {
            this._action = action;
            this._timer = new Timer(_ => this.Run());
        }

        public void EnqueueRunAction(String argument)
        {
            this._argument = argument;
            this._timer.Change(DelayMilliseconds, Timeout.Infinite);
        }

        public void CancelRunAction() => this._timer.Change(Timeout.Infinite, Timeout.Infinite);

        /// <summary>
        /// The action runs on a timer thread, where nothing else could catch its failure.
        /// </summary>
        private void Run()
        {
            try
            {
                this._action(this._argument);
            }
            catch (Exception e)
            {
                Tracer.Error(e, "Debounced action failed");
            }
        }
    }
}
