using System;
using System.Drawing;

namespace LicenseManager {
    /// <summary>Product icons by product name. No product art is among these files: each is a blank placeholder.</summary>
    public static class IconHandler {
        /// <summary>A transparent image of size by size pixels.</summary>
        public static Image getIconFromResourceAsImage(String name, int size) {
            return new Bitmap(size, size);
        }
    }
}
