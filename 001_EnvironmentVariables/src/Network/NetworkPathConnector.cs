/*
 * Runs the system net command with the given credentials on Windows and keeps its exit code and
 * error text in LastError and LastErrorMessage, which callers read after a false result. A
 * successful call off Windows leaves both unchanged from any earlier call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace EnvironmentVariables.Network
{
    /// <summary>
    /// Connects a network share with credentials ("net use" on Windows). Where that command does not
    /// exist, the connection counts as made when the path is reachable.
    /// </summary>
    public class NetworkPathConnector
    {
        public int LastError { get; private set; }
        public string LastErrorMessage { get; private set; }

        public bool NetUseWithCredentials(string path, string user, string domain, string password)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                string account = string.IsNullOrEmpty(domain) ? user : domain + "\\" + user;
                ProcessStartInfo info = new ProcessStartInfo("net", "use \"" + path + "\" \"" + password + "\" /user:\"" + account + "\"")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true
                };
                using (Process net = Process.Start(info))
                {
                    // Standard error is read to its end before WaitForExit, so a full pipe cannot
                    // stall the child while this waits.
                    string error = net.StandardError.ReadToEnd();
                    net.WaitForExit();
                    LastError = net.ExitCode;
                    LastErrorMessage = error.Trim();
                    return net.ExitCode == 0;
                }
            }
            if (Directory.Exists(path))
                return true;
            LastError = 53;
            // Win32Exception supplies the system's message text for the code, followed by the
            // path.
            LastErrorMessage = new Win32Exception(LastError).Message + " (" + path + ")";
            return false;
        }
    }
}
