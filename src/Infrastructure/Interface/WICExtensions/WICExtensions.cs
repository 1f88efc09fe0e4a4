using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.Infrastructure.Interface.WICExtensions
{
    /// <summary>
    /// Extension methods used throughout the WIC client.
    /// </summary>
    public static class WICExtensions
    {
        /// <summary>
        /// Compares two code values the way codes are compared in the WIC data: blanks around the
        /// values are ignored (codes are often stored space padded, e.g. "FI  ") and so is case;
        /// a null value equals only null or an empty or blank value.
        /// For example "ISSU ".IsEqual("issu") is true and "yes".IsEqual("no") is false.
        /// </summary>
        public static bool IsEqual(this string value, string other)
        {
            string left = value == null ? string.Empty : value.Trim();
            string right = other == null ? string.Empty : other.Trim();
            return string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
        }
    

        /// <summary>
        /// Sorts the list in place by the named property, keeping the order of items with equal
        /// values (a stable sort). Null items and null values come first when ascending and last
        /// when descending; values of different types are compared as text. An unknown property
        /// leaves the list as it is.
        /// </summary>
        public static void SortList<T>(this ClientList<T> list, string propertyName, ListSortDirection direction)
        {
            if (list == null || list.Count < 2 || string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            PropertyInfo property = typeof(T).GetProperty(propertyName);
            if (property == null)
            {
                T first = list.FirstOrDefault(item => item != null);
                property = first == null ? null : first.GetType().GetProperty(propertyName);
                if (property == null)
                {
                    return;
                }
            }

            Func<T, object> key = item => item == null ? null : property.GetValue(item, null);
            IComparer<object> comparer = Comparer<object>.Create(CompareValues);
            List<T> sorted = direction == ListSortDirection.Descending
                ? list.OrderByDescending(key, comparer).ToList()
                : list.OrderBy(key, comparer).ToList();

            list.Clear();
            list.AddRange(sorted);
        }

        private static int CompareValues(object left, object right)
        {
            if (left == null)
            {
                return right == null ? 0 : -1;
            }

            if (right == null)
            {
                return 1;
            }

            IComparable comparable = left as IComparable;
            if (comparable != null && left.GetType() == right.GetType())
            {
                return comparable.CompareTo(right);
            }

            return string.Compare(Convert.ToString(left), Convert.ToString(right), StringComparison.CurrentCulture);
        }
    }
}
