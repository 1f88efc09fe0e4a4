using System;

namespace TALMEBEX.FoodRuleController.Interface.BusinessEntities
{
    /// <summary>
    /// A food category of the food rules.
    /// </summary>
    public class cFoodCategoryReadOnly
    {
        #region Properties

        /// <summary>
        /// The category's ID.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The category number.
        /// </summary>
        public byte CategoryNr { get; set; }

        /// <summary>
        /// The category name.
        /// </summary>
        public string Name { get; set; }

        #endregion
    }
}
