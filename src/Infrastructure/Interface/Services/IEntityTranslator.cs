using System;

namespace TALMEBEX.Infrastructure.Interface.Services
{
    /// <summary>
    /// Translates entities of some types into others (business entities to service entities and
    /// back).
    /// </summary>
    public interface IEntityTranslator
    {
        /// <summary>
        /// Whether this translator turns a sourceType value into a targetType value.
        /// </summary>
        bool CanTranslate(Type targetType, Type sourceType);

        /// <summary>
        /// Turns the source into a targetType value; the service translates nested values.
        /// </summary>
        object Translate(IEntityTranslatorService service, Type targetType, object source);
    }
}
