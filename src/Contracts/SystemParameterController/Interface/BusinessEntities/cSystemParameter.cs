namespace TALMEBEX.SystemParameterController.Interface.BusinessEntities
{
    /// <summary>
    /// A named system parameter with a text or an integer value.
    /// </summary>
    public class cSystemParameter
    {
        #region Properties

        /// <summary>
        /// The parameter's name, e.g. "FI.FoodIssuanceCycle".
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The text value, when the parameter has one.
        /// </summary>
        public string CharacterValue { get; set; }

        /// <summary>
        /// The integer value, when the parameter has one.
        /// </summary>
        public int? IntegerValue { get; set; }

        #endregion
    }
}
