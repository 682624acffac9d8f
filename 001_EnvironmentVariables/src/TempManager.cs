namespace EnvironmentVariables
{
    /// <summary>
    /// The folder for temporary data of the host application; not initialized until a folder is set.
    /// </summary>
    public static class TempManager
    {
        private static string mainDirectory;

        public static bool IsInitialized { get { return mainDirectory != null; } }

        public static void SetTemporaryMainDirectory(string directory)
        {
            System.IO.Directory.CreateDirectory(directory);
            mainDirectory = directory;
        }
    }
}
