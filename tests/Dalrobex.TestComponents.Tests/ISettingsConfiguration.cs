/*
 * Settings shape for the configuration test; each property covers one case: set, whitespace,
 * missing, placeholder, numeric, boolean, and DefaultValue fallbacks used when no variable
 * supplies a value.
 */
using System.ComponentModel;
using Dalrobex.Components.ConfigurationManager;

namespace Dalrobex.TestComponents.Tests
{
    public interface ISettingsConfiguration : IConfiguration
    {
        string Name { get; }
        [DefaultValue("fallback")]
        string Defaulted { get; }
        string Blank { get; }
        string Missing { get; }
        string Placeholder { get; }
        int Count { get; }
        [DefaultValue(7)]
        int Retries { get; }
        bool Enabled { get; }
        [DefaultValue(true)]
        bool Verbose { get; }
    }
}
