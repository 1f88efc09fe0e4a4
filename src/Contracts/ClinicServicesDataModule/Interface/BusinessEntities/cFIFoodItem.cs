using System;
using System.Xml.Serialization;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// A food item: a product container with its category and subcategory.
    /// </summary>
    [Serializable]
    public class cFIFoodItem
    {
        #region Properties

        /// <summary>
        /// ID of the product container.
        /// </summary>
        public Guid ContainerID { get; set; }

        /// <summary>
        /// Food category number.
        /// </summary>
        public byte CategoryNr { get; set; }

        /// <summary>
        /// Food category name.
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// Food subcategory number.
        /// </summary>
        public short SubcategoryNr { get; set; }

        /// <summary>
        /// Food subcategory name.
        /// </summary>
        public string SubCategoryName { get; set; }

        /// <summary>
        /// Container size (unit of measure) code.
        /// </summary>
        public string ContainerSizeCd { get; set; }

        /// <summary>
        /// Category and subcategory numbers and names, e.g. "02/001 Milk - Whole".
        /// </summary>
        [XmlIgnore]
        public string CatSubCategoryDisplayName
        {
            get { return string.Format("{0:00}/{1:000} {2} - {3}", this.CategoryNr, this.SubcategoryNr, this.CategoryName, this.SubCategoryName); }
        }

        #endregion
    }
}
