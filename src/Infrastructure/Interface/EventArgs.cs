using System;

namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// Event arguments that carry one value through the event broker.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        #region Fields

        private T _data;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the arguments with the value they carry.
        /// </summary>
        public EventArgs(T data)
        {
            this._data = data;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The value carried by the event.
        /// </summary>
        public T Data
        {
            get { return this._data; }
        }

        #endregion
    }
}
