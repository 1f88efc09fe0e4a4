using System;
using System.Xml.Serialization;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A member of the family (the head of household or the proxy).
    /// </summary>
    [Serializable]
    public class cFamilyMember : cWICBusinessObject
    {
        #region Properties

        /// <summary>
        /// Family member ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// First name.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Last name.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Name, first name first.
        /// </summary>
        [XmlIgnore]
        public string FullNameFirstNameFirst
        {
            get { return (this.FirstName + " " + this.LastName).Trim(); }
        }

        #endregion
    }
}
