/*
 * Levels a log entry can carry, listed from Detail to Error.
 */
namespace Dalrobex.Components.DatabaseLogger
{
    public enum MessageType
    {
        Detail,
        Info,
        Success,
        Warning,
        Error
    }
}
