/*
 * Identity whose short code each test picks, so it reads its own prefixed variables.
 */
using Dalrobex.Components.Shared;

namespace Dalrobex.TestComponents.Tests
{
    public class TestIdentity : IApplicationIdentity
    {
        public TestIdentity(string shortCode)
        {
            ShortCode = shortCode;
        }

        public string ShortCode { get; }
    }
}
