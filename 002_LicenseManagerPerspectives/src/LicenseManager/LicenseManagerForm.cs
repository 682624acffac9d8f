using System;
using EnvironmentVariables;
using Telerik.WinControls.UI;

namespace LicenseManager {
    /// <summary>
    /// The licence manager's main window is not among these files; this holds the nodes of its product tree,
    /// which NewReleaseForm fills its product drop-down with.
    /// </summary>
    public class LicenseManagerForm {
        /// <summary>Groups the products (version types) of one product name.</summary>
        public class ProductTreeNode : RadTreeNode {
            public ProductTreeNode(String productName)
                : base(productName) {
            }
        }

        /// <summary>One product in one version type, shown by its display name; id is its product ID.</summary>
        public class SoftwareItem : RadTreeNode {
            public String id;

            public SoftwareItem(String name, SoftwareVersionType versionType, String displayName, String productID, String replyFolder, String replyAddress, String password, String externalName, String latestVersion, String updateURL, int defaultDurationDays)
                : base(displayName) {
                id = productID;
            }
        }
    }
}
