/*
 * Resolves configuration property values from environment variables named by the application's
 * short code, an underscore and the property name. GetConfigurationValue picks a string, int or
 * bool path by property type and falls back to a DefaultValueAttribute when a variable is unset.
 * Every lookup goes through GetEnvironmentVariable, which signals an unset variable by returning
 * the requested name itself, so the string path and HasValidValue both test for that echo.
 */
using System;
using System.Linq;
using System.Collections;
using System.Reflection;
using Dalrobex.Components.Shared;
using Dalrobex.Components.ConfigurationManager;

namespace Dalrobex.TestComponents.Components.ConfigurationManager
{
    public class LocalConfigurationManager<T> : BaseConfigurationManager<T> where T : class, IConfiguration
    {
        private readonly string _appCode;
        
        public LocalConfigurationManager(IApplicationIdentity applicationIdentity) { _appCode = applicationIdentity.ShortCode; }

        /// <summary>
        /// An unset variable echoes its name, which fails bool.TryParse, so the default applies;
        /// "true" and "false" parse in any letter case.
        /// </summary>
        private static bool GetBoolEnvironmentValue(string key, bool defaultValue)
        {
            if (!bool.TryParse(GetEnvironmentVariable(key), out var value))
            {
                return defaultValue;
            }
            return value;
        }

        private static int GetIntEnvironmentValue(string key, int defaultValue)
        {
            if (!int.TryParse(GetEnvironmentVariable(key), out var value))
            {
                return defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Tries machine variables, then process variables, then a case-insensitive scan, and
        /// returns the name unchanged if all miss; %NAME% references in the result are then
        /// expanded.
        /// </summary>
        private static string GetEnvironmentVariable(string variableName)
        {
            var retrievedVariable = Environment.GetEnvironmentVariable(variableName ?? "", EnvironmentVariableTarget.Machine);
            if (retrievedVariable == null)
                retrievedVariable = Environment.GetEnvironmentVariable(variableName ?? "", EnvironmentVariableTarget.Process);
            if (retrievedVariable == null)
                retrievedVariable = GetEnvironmentVariableCaseInsensitive(variableName);
            if (retrievedVariable == null)
                retrievedVariable = variableName;
            return Environment.ExpandEnvironmentVariables(retrievedVariable);
        }
        
        protected override object GetConfigurationValue(PropertyInfo property)
        {
            if (typeof(string) == property.PropertyType)
            {
                // An echoed key means the prefixed variable is unset, so the attribute's string
                // default, or null, is returned.
                if (string.Equals(GetEnvironmentVariable(_appCode + "_" + property.Name), _appCode + "_" + property.Name, StringComparison.InvariantCultureIgnoreCase))
                    return property.GetCustomAttributes<System.ComponentModel.DefaultValueAttribute>().FirstOrDefault() is System.ComponentModel.DefaultValueAttribute defaultValue ? defaultValue.Value as string : null;
            
                var variable = GetEnvironmentVariable(_appCode + "_" + property.Name);
                // Example: with code "ABC" and property "Url", a blank ABC_Url falls back to
                // "Url", which echoes "Url" if that is unset too.
                if (string.IsNullOrWhiteSpace(variable))
                    variable = GetEnvironmentVariable(property.Name);

                return variable;
            }
            else if (typeof(int) == property.PropertyType)
            {
                // Only a boxed int default counts: [DefaultValue(5)] gives 5 for an unset or
                // unparsable variable, while [DefaultValue("5")] gives 0.
                var defaultValue = property.GetCustomAttributes<System.ComponentModel.DefaultValueAttribute>().FirstOrDefault() is System.ComponentModel.DefaultValueAttribute attr ? attr.Value as int? : null;
                return GetIntEnvironmentValue(_appCode + "_" + property.Name, defaultValue ?? 0);
            }
            else if (typeof(bool) == property.PropertyType)
            {
                var defaultValue = property.GetCustomAttributes<System.ComponentModel.DefaultValueAttribute>().FirstOrDefault() is System.ComponentModel.DefaultValueAttribute attr ? attr.Value as bool? : null;
                return GetBoolEnvironmentValue(_appCode + "_" + property.Name, defaultValue ?? false);
            }

            return null;
        }

        protected override bool HasValidValue(string value)
        {
            // Rejects blank values, "PLACEHOLDER" in any case, and values starting with the app
            // code, which covers an echoed unset key such as "ABC_Url".
            return !string.IsNullOrWhiteSpace(value) && !string.Equals(value, "PLACEHOLDER", StringComparison.OrdinalIgnoreCase) && !value.StartsWith(_appCode, StringComparison.OrdinalIgnoreCase);
        }

        private static string GetEnvironmentVariableCaseInsensitive(string variableName)
        {
            // Scans only the process environment; with several case-insensitive matches, the first
            // in enumeration order wins.
            var matchedVariables = Environment.GetEnvironmentVariables().Cast<DictionaryEntry>().Where(de => string.Equals(de.Key.ToString(), variableName, StringComparison.InvariantCultureIgnoreCase)).ToList();
            return !matchedVariables.Any() ? variableName : matchedVariables.FirstOrDefault().Value.ToString();
        }
    }
}
