namespace My.Resources
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the module's images (My/Resources.resx).
    /// </summary>
    internal class Resources
    {
        #region Fields

        private static ResourceManager _resourceManager;

        #endregion

        #region Properties

        /// <summary>
        /// The resource manager over the module's resources.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager("TALMEBEX.FoodBenefitsEBT.My.Resources", typeof(Resources).Assembly);
                }
                return _resourceManager;
            }
        }

        /// <summary>
        /// The image shown for a checked value.
        /// </summary>
        internal static Bitmap CheckMark
        {
            get { return (Bitmap)ResourceManager.GetObject("CheckMark", CultureInfo.CurrentUICulture); }
        }

        /// <summary>
        /// The image shown for an unchecked value.
        /// </summary>
        internal static Bitmap CheckBlank
        {
            get { return (Bitmap)ResourceManager.GetObject("CheckBlank", CultureInfo.CurrentUICulture); }
        }

        #endregion
    }
}
