using System;
using TALMEBEX.Infrastructure.Interface.Services;

namespace TALMEBEX.Infrastructure.Library.EntityTranslators
{
    /// <summary>
    /// Translates one business entity type and one service entity type into each other.
    /// </summary>
    public abstract class EntityMapperTranslator<TBusinessEntity, TServiceEntity> : IEntityTranslator
    {
        #region Methods

        /// <summary>
        /// True for the business type into the service type, and back.
        /// </summary>
        public bool CanTranslate(Type targetType, Type sourceType)
        {
            return (targetType == typeof(TServiceEntity) && sourceType == typeof(TBusinessEntity)) ||
                   (targetType == typeof(TBusinessEntity) && sourceType == typeof(TServiceEntity));
        }

        /// <summary>
        /// Turns a business entity into its service form, or a service entity into its business
        /// form.
        /// </summary>
        public object Translate(IEntityTranslatorService service, Type targetType, object source)
        {
            if (targetType == typeof(TServiceEntity))
            {
                return this.BusinessToService(service, (TBusinessEntity)source);
            }

            return this.ServiceToBusiness(service, (TServiceEntity)source);
        }

        /// <summary>
        /// Turns a business entity into its service form.
        /// </summary>
        protected abstract TServiceEntity BusinessToService(IEntityTranslatorService service, TBusinessEntity value);

        /// <summary>
        /// Turns a service entity into its business form.
        /// </summary>
        protected abstract TBusinessEntity ServiceToBusiness(IEntityTranslatorService service, TServiceEntity value);

        #endregion
    }
}
