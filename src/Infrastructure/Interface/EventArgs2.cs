using System;

namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// Event arguments that carry two values through the event broker.
    /// </summary>
    public class EventArgs<T1, T2> : EventArgs
    {
        #region Fields

        private T1 _first;
        private T2 _second;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the arguments with the two values they carry.
        /// </summary>
        public EventArgs(T1 first, T2 second)
        {
            this._first = first;
            this._second = second;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The first value carried by the event.
        /// </summary>
        public T1 First
        {
            get { return this._first; }
        }

        /// <summary>
        /// The second value carried by the event.
        /// </summary>
        public T2 Second
        {
            get { return this._second; }
        }

        #endregion
    }
}
