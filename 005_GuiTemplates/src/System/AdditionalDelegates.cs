/*
 * Adds an export-name-request handler signature to the System namespace.
 */
namespace System
{
    public delegate void ExportNameRequestEventHandler(object sender, ExportNameRequestEventArgs e);

}
