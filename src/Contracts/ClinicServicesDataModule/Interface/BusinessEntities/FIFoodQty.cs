using System;
using System.Xml.Serialization;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A food and its quantity in a participant's EBT issuance (food package).
    /// </summary>
    [Serializable]
    public class FIFoodQty
    {
        #region Properties

        /// <summary>
        /// ID of the product container.
        /// </summary>
        public Guid ContainerID { get; set; }

        /// <summary>
        /// Food category number.
        /// </summary>
        public int CategoryNr { get; set; }

        /// <summary>
        /// Food subcategory number.
        /// </summary>
        public int SubCategoryNr { get; set; }

        /// <summary>
        /// Food description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Quantity.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Unit of measure.
        /// </summary>
        public string UOM { get; set; }

        /// <summary>
        /// True for a food shipped directly to the participant.
        /// </summary>
        public bool DirectShipIn { get; set; }

        /// <summary>
        /// Text shown in the benefits tree, e.g. "02/001 Milk, Whole: 3 GAL".
        /// </summary>
        [XmlIgnore]
        public string EBTDescription
        {
            get { return string.Format("{0:00}/{1:000} {2}: {3:0.##} {4}", this.CategoryNr, this.SubCategoryNr, this.Description, this.Quantity, this.UOM).TrimEnd(); }
        }

        #endregion
    }
}
