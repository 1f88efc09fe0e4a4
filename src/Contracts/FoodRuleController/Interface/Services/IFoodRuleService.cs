using TALMEBEX.FoodRuleController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;

namespace TALMEBEX.FoodRuleController.Interface.Services
{
    /// <summary>
    /// Gives the food rules: categories, products, containers and detail products. In each call
    /// activeOnly limits the list to active entries and refresh asks for it to be read again
    /// rather than taken from a cache.
    /// </summary>
    public interface IFoodRuleService
    {
        /// <summary>
        /// Returns the food categories.
        /// </summary>
        ClientList<cFoodCategoryReadOnly> GetFoodCategories(bool activeOnly, bool refresh);

        /// <summary>
        /// Returns the products (subcategories) of all categories.
        /// </summary>
        ClientList<cProductReadOnly> GetProducts(bool activeOnly, bool refresh);

        /// <summary>
        /// Returns the product containers.
        /// </summary>
        ClientList<cProdContainerReadOnly> GetContainers(bool activeOnly, bool refresh);

        /// <summary>
        /// Returns all detail products.
        /// </summary>
        ClientList<cDetailProductReadOnly> GetAllDetailProducts(bool activeOnly, bool refresh);
    }
}
