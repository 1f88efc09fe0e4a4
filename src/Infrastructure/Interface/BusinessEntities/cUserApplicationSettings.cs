using System;

namespace TALMEBEX.Infrastructure.Interface.BusinessEntities
{
    /// <summary>
    /// The signed-in user's settings: where they work and how they are connected.
    /// </summary>
    public class cUserApplicationSettings
    {
        #region Properties

        /// <summary>
        /// The clinic the user works in.
        /// </summary>
        public Guid ClinicID { get; set; }

        /// <summary>
        /// The local agency the user works in.
        /// </summary>
        public Guid LAID { get; set; }

        /// <summary>
        /// True when the user signed in without a connection to the server.
        /// </summary>
        public bool IsDisconnectedLogin { get; set; }

        /// <summary>
        /// True when the user is connected through a non-direct (NDT) link.
        /// </summary>
        public bool ConnecetdNDT { get; set; }

        #endregion
    }
}
