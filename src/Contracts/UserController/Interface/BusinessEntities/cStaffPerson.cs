using System;

namespace TALMEBEX.UserController.Interface.BusinessEntities
{
    /// <summary>
    /// A staff person who can use the application.
    /// </summary>
    public class cStaffPerson
    {
        #region Properties

        /// <summary>
        /// The staff person's ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The staff person's user ID (login name).
        /// </summary>
        public string UserID { get; set; }

        #endregion
    }
}
