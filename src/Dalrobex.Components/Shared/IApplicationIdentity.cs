namespace Dalrobex.Components.Shared
{
    /// <summary>
    /// Identifies the calling application; handed in by the program that uses the components.
    /// </summary>
    public interface IApplicationIdentity
    {
        /// <summary>
        /// Short code that prefixes the application's settings, for example "ABC".
        /// </summary>
        string ShortCode { get; }
    }
}
