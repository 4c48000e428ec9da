using Dalrobex.Components.Shared;

namespace Example
{
    /// <summary>
    /// Settings are read from EXAMPLE_&lt;PropertyName&gt;.
    /// </summary>
    public class ExampleIdentity : IApplicationIdentity
    {
        public string ShortCode => "EXAMPLE";
    }
}
