/*
 * Filters links down to those whose lowercased Type appears in the configured SupportedFileTypes.
 * A null input returns null. Otherwise it returns a new list, which may be empty, in the original
 * order.
 */
using System.Collections.Generic;
using System.Linq;

using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;

namespace elraRo.Client.SeekIntegration.Utils
{
    public class FileUtils
    {
        public static List<Link> GetSupportedFiles(List<Link> files)
        {
            if (files == null)
            {
                return null;
            }

            List<Link> supportedFiles = new List<Link>();
            foreach (Link file in files)
            {
                if (SeekConfiguration.Instance.SupportedFileTypes.Contains(file.Type.ToLower()))
                {
                    supportedFiles.Add(file);
                }
            }
            return supportedFiles;
        }
    }
}
