// Stand-in for the maker's registration database (RegistrationDataLayer; its server cannot be had here): only the
// members the product calls. Products and releases are read, on each call, from a local tab-separated text file
// whose path the appSetting "RegistrationDataFile" gives (default: registration.tsv in the current folder).
// One record a line, fields in this order; other lines (e.g. starting with '#') are skipped:
//   product  ProductID  ProductName  SoftwareVersionType  DisplayName  ReplyAddress  ExternelName  LatestVersion  UpdateURL  DefaultDurationInDays
//   release  ProductID  VersionNumber  ReleaseDate(yyyy-MM-dd)  Official(True/False)  Active(True/False)  UpdateURL  ReleaseNotes
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using EnvironmentVariables;

namespace RegistrationDataLayer {
    public class Product {
        public String ProductID { get; set; }
        public String ProductName { get; set; }
        public SoftwareVersionType SoftwareVersionType { get; set; }
        public String DisplayName { get; set; }
        public String ReplyAddress { get; set; }
        public String ExternelName { get; set; }
        public String LatestVersion { get; set; }
        public String UpdateURL { get; set; }
        public int DefaultDurationInDays { get; set; }
    }

    public class ProductRelease {
        public ProductRelease(String productID, String updateURL, String releaseNotes, String versionNumber, DateTime releaseDate, bool isOfficial, bool isActive) {
            ProductID = productID;
            UpdateURL = updateURL;
            ReleaseNotes = releaseNotes;
            VersionNumber = versionNumber;
            ReleaseDate = releaseDate;
            IsOfficial = isOfficial;
            IsActive = isActive;
        }

        public String ProductID { get; }
        public String UpdateURL { get; }
        public String ReleaseNotes { get; }
        public String VersionNumber { get; }
        public DateTime ReleaseDate { get; }
        public bool IsOfficial { get; }
        public bool IsActive { get; }
    }

    public class RegDbDAO_LocalCacheWrapper {
        /// <summary>The data file; set from the appSetting "RegistrationDataFile" when the program starts.</summary>
        public static String DataFile = ConfigurationManager.AppSettings["RegistrationDataFile"] ?? "registration.tsv";

        public static RegDbDAO_LocalCacheWrapper Instance { get; } = new RegDbDAO_LocalCacheWrapper();

        public Product[] getAllProducts() {
            return records("product").Select(f => new Product {
                ProductID = f[1], ProductName = f[2], SoftwareVersionType = (SoftwareVersionType)Enum.Parse(typeof(SoftwareVersionType), f[3]),
                DisplayName = f[4], ReplyAddress = f[5], ExternelName = f[6], LatestVersion = f[7], UpdateURL = f[8],
                DefaultDurationInDays = int.Parse(f[9], CultureInfo.InvariantCulture)
            }).ToArray();
        }

        public ProductRelease[] getAllReleases(String productId) {
            return records("release").Where(f => f[1] == productId).Select(f => new ProductRelease(f[1], f[6], f[7], f[2],
                DateTime.ParseExact(f[3], "yyyy-MM-dd", CultureInfo.InvariantCulture), bool.Parse(f[4]), bool.Parse(f[5]))).ToArray();
        }

        private static String[][] records(String kind) {
            return File.ReadAllLines(DataFile).Select(l => l.Split('\t')).Where(f => f[0] == kind).ToArray();
        }
    }
}
