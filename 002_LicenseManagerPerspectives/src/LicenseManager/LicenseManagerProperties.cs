using System;
using System.Configuration;
using System.IO;

namespace LicenseManager {
    /// <summary>
    /// The licence manager's settings, taken from the appSettings of the program's configuration file when first
    /// asked for. A folder given there is made absolute from the current folder.
    /// </summary>
    public class LicenseManagerProperties {
        private static LicenseManagerProperties instance;

        /// <summary>Each product gets a folder for reply mails under this folder ("ReplyEmailFolder").</summary>
        public String ReplyEmailFolder = folder("ReplyEmailFolder") ?? "ReplyEmails";

        /// <summary>The share installers are published from ("InstallerShare"); null when not set.</summary>
        public String InstallerShare = folder("InstallerShare");

        /// <summary>The address the installer share is served at ("InstallerURL"); null when not set.</summary>
        public String InstallerURL = ConfigurationManager.AppSettings["InstallerURL"];

        public static LicenseManagerProperties getInstance() {
            return instance ?? (instance = new LicenseManagerProperties());
        }

        public String getReplayEmailFolder() {
            return ReplyEmailFolder;
        }

        /// <summary>The installer share set, else the given fixed path.</summary>
        public String getInstallerShare(String fixedPath) {
            return InstallerShare ?? fixedPath;
        }

        /// <summary>The installer address set, else the given fixed address.</summary>
        public String getInstallerURL(String fixedUrl) {
            return String.IsNullOrEmpty(InstallerURL) ? fixedUrl : InstallerURL.TrimEnd('/');
        }

        private static String folder(String key) {
            String value = ConfigurationManager.AppSettings[key];
            return String.IsNullOrEmpty(value) ? null : Path.GetFullPath(value).TrimEnd('/', '\\');
        }
    }
}
