// Stand-in for the Composite UI Application Block (CAB): the small builder that replaces ObjectBuilder.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Creates objects inside a work item and injects their dependencies.</summary>
    internal static class ObjectFactory
    {
        #region Members

        private static readonly ConditionalWeakTable<object, object> _built = new ConditionalWeakTable<object, object>();

        /// <summary>Creates an object of the type in the work item: constructor ([InjectionConstructor], else parameterless, else the only public one), then [ServiceDependency], then [CreateNew] properties.</summary>
        public static object Build(Type type, WorkItem workItem)
        {
            ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), false))
                ?? constructors.FirstOrDefault(c => c.IsPublic && c.GetParameters().Length == 0)
                ?? (constructors.Count(c => c.IsPublic) == 1 ? constructors.First(c => c.IsPublic) : null)
                ?? throw new InvalidOperationException("No [InjectionConstructor], public parameterless or single public constructor on " + type.FullName + ".");
            object[] arguments = constructor.GetParameters()
                .Select(p => Resolve(p.ParameterType, (ServiceDependencyAttribute)Attribute.GetCustomAttribute(p, typeof(ServiceDependencyAttribute)), workItem))
                .ToArray();
            object result = Unwrap(() => constructor.Invoke(arguments));
            WorkItem child = result as WorkItem;
            if (child != null && child.Parent == null && child != workItem)
            {
                child.Parent = workItem;
            }

            InjectProperties(result, child ?? workItem, false);
            return result;
        }

        /// <summary>Injects an object that was created elsewhere, once; readable properties that already hold a value are left alone.</summary>
        public static void BuildUp(object item, WorkItem workItem)
        {
            if (item != null && !item.GetType().IsPrimitive && !(item is string) && !_built.TryGetValue(item, out object marker))
            {
                InjectProperties(item, item as WorkItem ?? workItem, true);
            }
        }

        private static void InjectProperties(object item, WorkItem workItem, bool keepExisting)
        {
            _built.GetValue(item, key => null);
            PropertyInfo[] properties = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && !(keepExisting && p.GetGetMethod() != null && p.GetValue(item, null) != null))
                .ToArray();

            // Work item dependencies first, then the services, then the objects created new.
            foreach (PropertyInfo property in properties.Where(p => p.IsDefined(typeof(ServiceDependencyAttribute), true)).OrderBy(p => typeof(WorkItem).IsAssignableFrom(p.PropertyType) ? 0 : 1))
            {
                ServiceDependencyAttribute attribute = (ServiceDependencyAttribute)Attribute.GetCustomAttribute(property, typeof(ServiceDependencyAttribute), true);
                object value = Resolve(property.PropertyType, attribute, workItem);
                Unwrap(() => property.GetSetMethod().Invoke(item, new[] { value }));
            }

            foreach (PropertyInfo property in properties.Where(p => p.IsDefined(typeof(CreateNewAttribute), true)))
            {
                object created = Build(property.PropertyType, workItem);
                workItem.Items.Add(created);
                Unwrap(() => property.GetSetMethod().Invoke(item, new[] { created }));
            }
        }

        private static object Resolve(Type type, ServiceDependencyAttribute attribute, WorkItem workItem)
        {
            Type serviceType = attribute?.Type ?? type;
            for (WorkItem current = workItem; typeof(WorkItem).IsAssignableFrom(serviceType) && current != null; current = current.Parent)
            {
                if (serviceType.IsInstanceOfType(current))
                {
                    return current;
                }
            }

            return workItem.Services.Get(serviceType, attribute == null || attribute.EnsureExists);
        }

        private static object Unwrap(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        #endregion
    }
}
