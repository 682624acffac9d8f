// Opens the NewReleaseForm for a product of the registration data file (App.config; first argument: a product
// ID, else the first product) with its last release as the template, and prints the release it returns.
using System;
using System.Linq;
using System.Windows.Forms;
using LicenseManager.Perspectives;
using RegistrationDataLayer;

static class Program {
    [STAThread]
    static int Main(string[] args) {
        Product[] products = RegDbDAO_LocalCacheWrapper.Instance.getAllProducts();
        Product product = args.Length > 0 ? products.First(p => p.ProductID == args[0]) : products.First();
        ProductRelease template = RegDbDAO_LocalCacheWrapper.Instance.getAllReleases(product.ProductID).LastOrDefault();
        using (NewReleaseForm form = new NewReleaseForm(product, template)) {
            if (form.ShowDialog() != DialogResult.OK) {
                Console.WriteLine("Cancelled.");
                return 1;
            }
            ProductRelease r = form.getRelease();
            Console.WriteLine("Product: " + r.ProductID + "\nVersion: " + r.VersionNumber + "\nURL: " + r.UpdateURL
                + "\nOfficial: " + r.IsOfficial + "\nActive: " + r.IsActive + "\nDate: " + r.ReleaseDate + "\nNotes: " + r.ReleaseNotes);
        }
        return 0;
    }
}
