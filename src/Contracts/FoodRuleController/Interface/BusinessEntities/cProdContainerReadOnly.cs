using System;

namespace TALMEBEX.FoodRuleController.Interface.BusinessEntities
{
    /// <summary>
    /// A product container (package size) of the food rules.
    /// </summary>
    public class cProdContainerReadOnly
    {
        #region Properties

        /// <summary>
        /// The container's ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The ID of the product the container belongs to.
        /// </summary>
        public Guid Prod_ID { get; set; }

        /// <summary>
        /// The food instrument description of the container.
        /// </summary>
        public string FIDc { get; set; }

        /// <summary>
        /// The container size code (code list 46).
        /// </summary>
        public string ContainerSizeCd { get; set; }

        #endregion
    }
}
