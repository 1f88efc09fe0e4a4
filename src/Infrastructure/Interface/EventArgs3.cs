using System;

namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// Event arguments that carry three values through the event broker.
    /// </summary>
    public class EventArgs<T1, T2, T3> : EventArgs
    {
        #region Fields

        private T1 _first;
        private T2 _second;
        private T3 _third;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the arguments with the three values they carry.
        /// </summary>
        public EventArgs(T1 first, T2 second, T3 third)
        {
            this._first = first;
            this._second = second;
            this._third = third;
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

        /// <summary>
        /// The third value carried by the event.
        /// </summary>
        public T3 Third
        {
            get { return this._third; }
        }

        #endregion
    }
}
