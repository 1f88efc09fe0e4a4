using System;
using System.Collections.Generic;

namespace TALMEBEX.EBTServices.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// An issuance period (first and last day of use). Two periods are equal when both dates are
    /// equal, so a period can key a dictionary; as a comparer it orders periods by first date,
    /// then by last date.
    /// </summary>
    public class IssuanceDates : IComparer<IssuanceDates>
    {
        #region Constructors

        /// <summary>
        /// Creates an empty period (used as a comparer).
        /// </summary>
        public IssuanceDates()
        {
        }

        /// <summary>
        /// Creates a period that starts on the given day and ends one month later, less a day.
        /// </summary>
        public IssuanceDates(DateTime firstDate)
            : this(firstDate, firstDate.Date.AddMonths(1).AddDays(-1))
        {
        }

        /// <summary>
        /// Creates a period from its first and last day.
        /// </summary>
        public IssuanceDates(DateTime firstDate, DateTime lastDate)
        {
            this.FirstDate = firstDate.Date;
            this.LastDate = lastDate.Date;
        }

        #endregion

        #region Properties

        /// <summary>
        /// First day the benefits may be used.
        /// </summary>
        public DateTime FirstDate { get; set; }

        /// <summary>
        /// Last day the benefits may be used.
        /// </summary>
        public DateTime LastDate { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Orders periods by first date, then by last date.
        /// </summary>
        public int Compare(IssuanceDates x, IssuanceDates y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }

            int result = x.FirstDate.CompareTo(y.FirstDate);
            return result != 0 ? result : x.LastDate.CompareTo(y.LastDate);
        }

        /// <summary>
        /// Equal when both dates are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            IssuanceDates other = obj as IssuanceDates;
            return other != null && other.FirstDate == this.FirstDate && other.LastDate == this.LastDate;
        }

        /// <summary>
        /// Hash of both dates.
        /// </summary>
        public override int GetHashCode()
        {
            return this.FirstDate.GetHashCode() ^ (this.LastDate.GetHashCode() * 31);
        }

        #endregion
    }
}
