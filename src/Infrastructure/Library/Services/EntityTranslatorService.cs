using System;
using System.Collections.Generic;
using TALMEBEX.Infrastructure.Interface.Services;

namespace TALMEBEX.Infrastructure.Library.Services
{
    /// <summary>
    /// Translates entities with the first registered translator that can; arrays are translated
    /// element by element.
    /// </summary>
    public class EntityTranslatorService : IEntityTranslatorService
    {
        #region Fields

        private readonly List<IEntityTranslator> _translators = new List<IEntityTranslator>();

        #endregion

        #region Methods

        /// <summary>
        /// Turns the source into a TTarget value; null stays null.
        /// </summary>
        public TTarget Translate<TTarget>(object source)
        {
            return (TTarget)this.Translate(typeof(TTarget), source);
        }

        /// <summary>
        /// Turns the source into a targetType value; null stays null. An array with no translator
        /// of its own is translated element by element.
        /// </summary>
        public object Translate(Type targetType, object source)
        {
            if (source == null)
            {
                return null;
            }

            Type sourceType = source.GetType();
            IEntityTranslator translator = this._translators.Find(item => item.CanTranslate(targetType, sourceType));
            if (translator != null)
            {
                return translator.Translate(this, targetType, source);
            }

            if (targetType.IsArray && sourceType.IsArray)
            {
                Array sourceArray = (Array)source;
                Array targetArray = Array.CreateInstance(targetType.GetElementType(), sourceArray.Length);
                for (int index = 0; index < sourceArray.Length; index++)
                {
                    targetArray.SetValue(this.Translate(targetType.GetElementType(), sourceArray.GetValue(index)), index);
                }
                return targetArray;
            }

            throw new InvalidOperationException("No translator is registered to translate a " + sourceType.FullName + " into a " + targetType.FullName + ".");
        }

        /// <summary>
        /// Adds a translator.
        /// </summary>
        public void RegisterEntityTranslator(IEntityTranslator translator)
        {
            this._translators.Add(translator);
        }

        #endregion
    }
}
