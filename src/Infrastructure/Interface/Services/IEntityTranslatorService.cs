using System;

namespace TALMEBEX.Infrastructure.Interface.Services
{
    /// <summary>
    /// Translates entities through the translators registered with it.
    /// </summary>
    public interface IEntityTranslatorService
    {
        /// <summary>
        /// Turns the source into a targetType value with the registered translator that can.
        /// </summary>
        object Translate(Type targetType, object source);

        /// <summary>
        /// Turns the source into a TTarget value with the registered translator that can.
        /// </summary>
        TTarget Translate<TTarget>(object source);

        /// <summary>
        /// Adds a translator.
        /// </summary>
        void RegisterEntityTranslator(IEntityTranslator translator);
    }
}
