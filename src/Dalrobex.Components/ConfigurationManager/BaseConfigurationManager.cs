using System;
using System.Linq;
using System.Reflection;

namespace Dalrobex.Components.ConfigurationManager
{
    /// <summary>
    /// Serves a settings interface whose property getters read their value from the derived class
    /// each time they are called.
    /// </summary>
    public abstract class BaseConfigurationManager<T> where T : class, IConfiguration
    {
        public T GetConfiguration()
        {
            var configuration = DispatchProxy.Create<T, ConfigurationProxy>();
            ((ConfigurationProxy) (object) configuration).Manager = this;
            return configuration;
        }

        protected abstract object GetConfigurationValue(PropertyInfo property);

        protected abstract bool HasValidValue(string value);

        /// <summary>
        /// A string setting without a valid value throws, naming the setting.
        /// </summary>
        private object ReadSetting(MethodInfo getter)
        {
            var property = getter.DeclaringType.GetProperties().Single(p => p.GetMethod == getter);
            var value = GetConfigurationValue(property);
            if (property.PropertyType == typeof(string) && !HasValidValue(value as string))
            {
                throw new InvalidOperationException($"The setting {property.Name} has no valid value.");
            }
            return value;
        }

        /// <summary>
        /// The object handed out for T; every property read goes back to its manager.
        /// </summary>
        private class ConfigurationProxy : DispatchProxy
        {
            internal BaseConfigurationManager<T> Manager { get; set; }

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                return Manager.ReadSetting(targetMethod);
            }
        }
    }
}
