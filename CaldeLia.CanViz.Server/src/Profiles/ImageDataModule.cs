using System.Collections.Generic;
using System.IO;
using CaldeLia.Core.Helpers;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Profiles {

    /// <summary>
    /// module providing access to image data
    /// </summary>
    public class ImageDataModule : IRunnableModule {
        private readonly Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();

        /// <summary>
        /// gets the image data from a file
        /// </summary>
        /// <param name="path">path to the image file</param>
        /// <returns>image data</returns>
        public byte[] GetImageData(string path) {
            if(string.IsNullOrEmpty(path)) return null;

            // Relative paths are resolved against the application directory, so the relative and
            // absolute forms of a path share one cache entry.
            if(!Path.IsPathRooted(path))
                path = Path.Combine(PathExtensions.GetApplicationDirectory(), path);

            byte[] imagedata;
            if(!images.TryGetValue(path, out imagedata))
            {
                if(File.Exists(path))
                    imagedata = File.ReadAllBytes(path);
                // A missing file is cached as null, so later calls return null without checking
                // the disk again until Stop clears the cache.
                images[path] = imagedata;
            }
            return imagedata;

        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {

        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            images.Clear();
        }
    }
}
