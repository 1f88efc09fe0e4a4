// Stand-in data: a clinic as the local agency service names it.
using System;

namespace TALMEBEX.Services.Stubs
{
    /// <summary>
    /// A clinic's ID and its name as "local agency number-clinic number name".
    /// </summary>
    public class ClinicName
    {
        /// <summary>
        /// The clinic's ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The text the local agency service gives for the clinic, e.g. "5-12 Main Street".
        /// </summary>
        public string Text { get; set; }
    }
}
