/*
 * Checks LocalConfigurationManager against process environment variables: each setting is looked
 * up as CFG_<name>, and the assertions pin down the fallbacks to the bare name and to
 * DefaultValue, the errors for string settings without a valid value, and int and bool parsing.
 */
using System;
using Dalrobex.TestComponents.Components.ConfigurationManager;
using Xunit;

namespace Dalrobex.TestComponents.Tests
{
    public class ConfigurationManagerTests
    {
        [Fact]
        public void SettingsComeFromPrefixedVariablesWithFallbacks()
        {
            Environment.SetEnvironmentVariable("CFG_Name", "orders");
            Environment.SetEnvironmentVariable("CFG_Blank", " ");
            // CFG_Blank holds only a space, which is expected to count as no value, so Blank falls
            // back to this unprefixed variable.
            Environment.SetEnvironmentVariable("Blank", "unprefixed");
            // PLACEHOLDER is expected to be rejected like a missing value, so ReadSetting throws
            // naming the setting.
            Environment.SetEnvironmentVariable("CFG_Placeholder", "PLACEHOLDER");
            Environment.SetEnvironmentVariable("CFG_Count", "12");
            Environment.SetEnvironmentVariable("CFG_Enabled", "true");

            var configuration = new LocalConfigurationManager<ISettingsConfiguration>(new TestIdentity("CFG")).GetConfiguration();

            Assert.Equal("orders", configuration.Name);
            Assert.Equal("fallback", configuration.Defaulted);
            Assert.Equal("unprefixed", configuration.Blank);
            Assert.Equal(12, configuration.Count);
            Assert.Equal(7, configuration.Retries);
            Assert.True(configuration.Enabled);
            Assert.True(configuration.Verbose);
            Assert.Contains("Missing", Assert.Throws<InvalidOperationException>(() => configuration.Missing).Message);
            Assert.Contains("Placeholder", Assert.Throws<InvalidOperationException>(() => configuration.Placeholder).Message);

            // Values are read on each access, so a changed variable is seen at once.
            Environment.SetEnvironmentVariable("CFG_Count", "not a number");
            Environment.SetEnvironmentVariable("CFG_Verbose", "false");
            // An unparsable int is expected to read as 0 rather than throw.
            Assert.Equal(0, configuration.Count);
            Assert.False(configuration.Verbose);
        }
    }
}
