namespace Dalrobex.Components.ConfigurationManager
{
    /// <summary>
    /// Marker for an interface whose properties are settings read by a configuration manager.
    /// </summary>
    public interface IConfiguration
    {
    }
}
