/*
 * Manages the download area under the system temp folder, laid out as QuadeNo\product\version\.
 * Paths are built by string concatenation with a trailing backslash at each level. ClearTempDirs
 * compares that tree with the products registered in the registry, removing folders for unknown
 * products and versions and pruning ones left empty. File-system errors during cleanup are
 * swallowed, so each step does what it can and moves on.
 */
using System;
using System.IO;

namespace QuadeNo
{
    class USBaseTempFolderMng
    {
        /// <summary>
        /// Falls back from TEMP to TMP to the current directory and always ends with a separator;
        /// for example a TEMP of C:\Temp becomes C:\Temp\.
        /// </summary>
        public static string SysTempDir
        {
            get 
            {
                string  sSystemTmpDir = Environment.GetEnvironmentVariable("TEMP");
                if (string.IsNullOrEmpty(sSystemTmpDir))
                {
                    sSystemTmpDir = Environment.GetEnvironmentVariable("TMP");
                    if (string.IsNullOrEmpty(sSystemTmpDir))
                    {
                        sSystemTmpDir = Environment.CurrentDirectory;
                    }
                }
                if (sSystemTmpDir.EndsWith("\\") == false && sSystemTmpDir.EndsWith("/") == false)
                {
                    sSystemTmpDir = sSystemTmpDir + "\\";
                }
                return sSystemTmpDir;
            }
        }
        
        public static string DownloadTempBaseDir
        {
            get 
            {
                string dir = SysTempDir + "QuadeNo";
                // SysTempDir already ends with a separator, so this adds the one after QuadeNo.
                if (dir.EndsWith("\\") == false && dir.EndsWith("/") == false)
                {
                    dir = dir + "\\";
                }
                return dir;
            }
        }
        
        /// <summary>
        /// Builds base\productId\version\, for example ...\QuadeNo\P1\2.0\ for product P1 and
        /// version 2.0. An empty string means the folder was missing and bCreate was false, or
        /// creating it failed.
        /// </summary>
        public static string GetDownloadPath(string strProductId, string strVersion, bool bCreate)
        {
            string  strPath = DownloadTempBaseDir;
            strPath = strPath + strProductId + "\\" + strVersion + "\\";
            DirectoryInfo dirInfo = new DirectoryInfo(strPath);
            if (!dirInfo.Exists)
            {
                if (bCreate)
                {
                    try
                    {
                        dirInfo.Create();
                    }
                    catch (Exception)
                    {
                        strPath = "";
                    }
                }
                else
                {
                    strPath = "";
                }
            }
            return strPath;
        }

        /// <summary>
        /// Deletes matching files directly in the folder, not in subfolders; the first failure
        /// stops the rest without being reported.
        /// </summary>
        public static void DeleteAllFiles(string strPath, string strPattern)
        {
            string  sSrcDir = strPath;
            if (sSrcDir.EndsWith("\\") == false && sSrcDir.EndsWith("/") == false)
            {
                sSrcDir += "\\";
            }
            // del all files
            try
            {
                foreach (string strFile in Directory.GetFiles(sSrcDir, strPattern))
                {
                    File.Delete(strFile);
                }
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// bReverse is passed as Directory.Delete's recursive flag; any failure, including a
        /// missing folder, is ignored.
        /// </summary>
        public static void RemoveDir(string strPath, bool bReverse)
        {
            try {
                Directory.Delete(strPath, bReverse);
            } catch {
            }
        }
        
        /// <summary>
        /// Version subfolders whose name differs, by ordinal case-sensitive comparison, from the
        /// registered version are deleted entirely; the matching one loses its two HTML files and
        /// is deleted if no files remain directly in it; finally the product folder goes if no
        /// subfolders are left.
        /// </summary>
        protected static void ClearTempDir(string strProductDir, string strVersion)
        {
            string[]    dirs = null;
            try 
            {
                // delete version folder or folders which version is not exist in data
                dirs = Directory.GetDirectories(strProductDir);
                if (dirs != null)
                {
                    for (int j = 0; j < dirs.Length; j++)
                    {
                        string verName = dirs[j].Substring(dirs[j].LastIndexOf('\\') + 1);
                        if (!string.Equals(verName, strVersion))
                        {
                            //delete whole directory
                            RemoveDir(dirs[j], true);
                        }
                        else
                        {
                            // delete html files
                            try 
                            {
                                File.Delete(dirs[j] + "\\InstallMethod.html");
                                File.Delete(dirs[j] + "\\Description.html");
                            }
                            catch (Exception) 
                            {
                            }
                            // delete empty folder
                            try 
                            {
                                // Only files are counted, so a version folder holding subfolders
                                // but no files is still removed.
                                string[] files = Directory.GetFiles(dirs[j]);
                                if (files == null || files.Length == 0) 
                                {
                                    RemoveDir(dirs[j], true);
                                }
                            }
                            catch(Exception)
                            {
                                // If the folder cannot be listed it is removed anyway; RemoveDir
                                // ignores any failure.
                                RemoveDir(dirs[j], true);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // delete product directory
            try 
            {
                string[] subDir = Directory.GetDirectories(strProductDir);
                if (subDir == null || subDir.Length == 0) 
                {
                    RemoveDir(strProductDir, true);
                }
            } 
            catch (Exception) 
            {
                RemoveDir(strProductDir, true);
            }
        }
        
        /// <summary>
        /// With no registered products the whole base folder is removed. Otherwise each product
        /// folder is matched by name against the registry list, cleaned if known and removed if
        /// not, and the base folder is removed once it has no subfolders.
        /// </summary>
        public static void ClearTempDirs()
        {
            USBaseLog.TraceFuncEnter("ClearTempDirs()");
            
            string  baseDir = DownloadTempBaseDir;

            USDataSendUpdateCheck   dataUpdate = new USDataSendUpdateCheck();
            bool    bHave = USBaseRegistryOperator.GetProductsInfo(dataUpdate);
            if (bHave == true)
            {
                // delete unexist directory
                string[]    dirs = null;
                try 
                {
                    dirs = Directory.GetDirectories(baseDir);
                    if (dirs != null)
                    {
                        for (int i = 0; i < dirs.Length; i++)
                        {
                            // The last path segment is the product id that FindProduct looks up.
                            string dirName = dirs[i].Substring(dirs[i].LastIndexOf('\\') + 1);
                            USDataSendUpdateCheck.USProduct product = dataUpdate.FindProduct(dirName);
                            if (product != null)
                            {
                                ClearTempDir(dirs[i] + "\\", product.Version);
                            }
                            else
                            {
                                RemoveDir(dirs[i], true);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                // delete empty folder
                try 
                {
                    string[] subDir = Directory.GetDirectories(baseDir);
                    if (subDir == null || subDir.Length == 0) 
                    {
                        RemoveDir(baseDir, true);
                    }
                } 
                catch (Exception) 
                {
                    RemoveDir(baseDir, true);
                }
            }
            else
            {
                RemoveDir(baseDir, true);
            }
            USBaseLog.TraceFuncExit("ClearTempDirs()");
        }
    }
}
