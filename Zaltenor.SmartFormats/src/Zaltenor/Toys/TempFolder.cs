using System.Diagnostics;

namespace Zaltenor.Toys
{
    using System;
    using System.IO;

    /// <summary>
    /// Each process gets a folder named by its process id under the system temp path, which lets
    /// later runs find folders left by ended processes.
    /// </summary>
    public static class TempFolder
    {
        public static string ProcessFolder
        {
            get
            {
                return _app;
            }
        }
        private static int _pid = Process.GetCurrentProcess().Id;
        private static string _app = Path.Combine(Path.GetTempPath(), _pid.ToString());
        
        /// <summary>
        /// Creates a new folder in the process temp folder.
        /// </summary>
        /// <returns>The new folder path.</returns>
        public static string CreateFolder()
        {
            return CreateFolder(ProcessFolder);
        }

        /// <summary>
        /// Creates a new folder in the given folder.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <returns>The new folder path.</returns>
        public static string CreateFolder(string root)
        {
            string newfolder;
            do
            {
                // Random names are retried until one is free, so an existing folder is never
                // reused.
                newfolder = System.IO.Path.Combine(root, System.IO.Path.GetRandomFileName());
            }
            while (System.IO.Directory.Exists(newfolder));

            Directory.CreateDirectory(newfolder);

            return newfolder;
        }

        /// <summary>
        /// Cleans up the temporary folders.
        /// </summary>
        public static void CleanUp()
        {
            // The current process folder is removed first, then any numeric folder whose process
            // no longer exists.
            CleanUp(ProcessFolder);

            string[] folders;
            try
            {
                folders = Directory.GetDirectories(System.IO.Path.GetTempPath());
            }
            catch
            {
                return;
            }

            foreach (var f in folders)
            {
                var pid = Path.GetFileName(f);
                int ipid;
                // Only folders named by a number are treated as process folders; all others are
                // left alone.
                if (!Int32.TryParse(pid, out ipid))
                {
                    continue;
                }

                try
                {
                    // GetProcessById throws when no process has that id, and only then is the
                    // folder deleted.
                    System.Diagnostics.Process.GetProcessById(ipid);
                }
                catch
                {
                    CleanUp(f);
                }
            }
        }

        /// <summary>
        /// Cleans up the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        public static void CleanUp(string path)
        {
            try
            {
                // Errors such as files still in use are ignored, so cleanup never throws.
                Directory.Delete(path, true);
            }
            catch
            {
            }
        }
    }
}
