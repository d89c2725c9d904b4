using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace dravalio.kju_zip_class
{
    /// <summary>Password zips. Both calls give false on any failure (missing file, wrong password).</summary>
    public class kju_zip
    {
        /// <summary>Stores each file under its bare file name.</summary>
        public bool zip_files(List<string> files, string zip, string password)
        {
            try
            {
                using (ZipOutputStream zs = new ZipOutputStream(File.Create(zip)))
                {
                    zs.Password = password;
                    foreach (string f in files)
                    {
                        byte[] data = File.ReadAllBytes(f);
                        zs.PutNextEntry(new ZipEntry(Path.GetFileName(f)));
                        zs.Write(data, 0, data.Length);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Extracts every entry into the folder, overwriting.</summary>
        public bool unzip_files(string zip, string folder, string password)
        {
            try
            {
                new FastZip { Password = password }.ExtractZip(zip, folder, null);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
