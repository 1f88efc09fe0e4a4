// Stand-in for the food rule service: the food rules of the data file.
using TALMEBEX.FoodRuleController.Interface.BusinessEntities;
using TALMEBEX.FoodRuleController.Interface.Services;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.FoodRuleController.Services
{
    /// <summary>
    /// Gives the food categories, products, containers and detail products.
    /// </summary>
    public class FoodRuleService : IFoodRuleService
    {
        #region Fields

        private readonly StandInData _data;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the service over the data.
        /// </summary>
        public FoodRuleService(StandInData data)
        {
            this._data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The food categories.
        /// </summary>
        public ClientList<cFoodCategoryReadOnly> GetFoodCategories(bool activeOnly, bool refresh)
        {
            return this._data.FoodCategories;
        }

        /// <summary>
        /// The products (subcategories).
        /// </summary>
        public ClientList<cProductReadOnly> GetProducts(bool activeOnly, bool refresh)
        {
            return this._data.Products;
        }

        /// <summary>
        /// The product containers.
        /// </summary>
        public ClientList<cProdContainerReadOnly> GetContainers(bool activeOnly, bool refresh)
        {
            return this._data.Containers;
        }

        /// <summary>
        /// The detail products (UPCs).
        /// </summary>
        public ClientList<cDetailProductReadOnly> GetAllDetailProducts(bool activeOnly, bool refresh)
        {
            return this._data.DetailProducts;
        }

        #endregion
    }
}
