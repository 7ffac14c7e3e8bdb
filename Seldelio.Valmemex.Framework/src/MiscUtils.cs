using System;
using System.Diagnostics;
using System.IO;

namespace Seldelio.Valmemex.Framework
{
	public sealed class MiscUtils
	{
		/// <summary>
		/// Refuses to delete a drive root and only logs when the folder is missing. An IOException
		/// is logged, not thrown, but other exceptions such as access errors still reach the
		/// caller.
		/// </summary>
		public static void DeleteDirectory(string path)
		{
			// Compared as plain strings, so a root written differently from GetDirectoryRoot's
			// form, such as without its trailing separator, is not caught here.
			if (Directory.GetDirectoryRoot(path) == path)
			{
				Debug.WriteLine("#DEV# Warning, trying to clear rootpath: " + path);
			}
			else if (!Directory.Exists(path))
			{
				Debug.WriteLine("#DEV# Directory doesn't exist " + path);
			}
			else
			{
				try
				{
					Directory.Delete(path, true);
					Debug.WriteLine("#DEV# delete path: " + path);
				}
				catch (IOException ex)
				{
					Debug.WriteLine("#DEV# Error while deleting path: " + path + " - " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Copies only the top-level files, not subfolders. The target folder must already exist,
		/// and an existing target file makes File.Copy throw, because overwrite is not allowed.
		/// </summary>
		public static void CopyFiles(string sourcePath, string targetPath)
		{
			if (sourcePath == null)
				throw new ArgumentNullException("sourcePath");
			if (targetPath == null)
				throw new ArgumentNullException("targetPath");
			DirectoryInfo directoryInfo = new DirectoryInfo(sourcePath);
			FileInfo[] files = directoryInfo.GetFiles();
			foreach (FileInfo fileInfo in files)
				File.Copy(Path.Combine(sourcePath, fileInfo.Name), Path.Combine(targetPath, fileInfo.Name));
		}

		/// <summary>
		/// Returns the first candidate folder that exists, in the order below. Throws
		/// FileNotFoundException when none exists.
		/// </summary>
		public static string DetermineDataPath(string assemblyBinPath, string commonDataPath, string nameSpace)
		{
			if (assemblyBinPath == null)
				throw new ArgumentNullException("assemblyBinPath");
			if (commonDataPath == null)
				throw new ArgumentNullException("commonDataPath");
			if (nameSpace == null)
				throw new ArgumentNullException("nameSpace");
			// Turns "Seldelio.Valmemex.Foo" into "Foo", which is used as the product folder name.
			string product = nameSpace.Replace("Seldelio.Valmemex.", "");
			#region 1) Package release
			string dataPath = Path.Combine(assemblyBinPath, "DATA");
			dataPath = Path.Combine(dataPath, product);
			if (Directory.Exists(dataPath))
				return dataPath;
			#endregion
			#region 2) local development w/Trunk
			dataPath = Path.Combine(assemblyBinPath, "..");    //1 level up
			dataPath = Path.Combine(dataPath, product);        //add /[ProductName]
			dataPath = Path.Combine(dataPath, "trunk");
			dataPath = Path.Combine(dataPath, "data");
			if (Directory.Exists(dataPath))
				return dataPath;
			#endregion
			#region 4) Search the data path in the RELEASE.NFO
			string releaseNfo = Path.Combine(assemblyBinPath, "..");  // Move up 1 single folder to the date release folder
			releaseNfo = Path.Combine(releaseNfo, "RELEASE.NFO");                 // open the release nfo file.
			string releaseNumber = GetIniFileString(releaseNfo, "Release", "Version", ""); //get its version number
			string dataRootNfo = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seldelio Fennotor");
			dataRootNfo = Path.Combine(dataRootNfo, "C3MGR2_" + releaseNumber);  //and under that should be the build number the same as the one for the release number in RELEASE.NFO file.
			dataRootNfo = Path.Combine(dataRootNfo, "VALMEMEX");                     //under that will be its ini and the data folder
			dataRootNfo = Path.Combine(dataRootNfo, "DATA");
			dataRootNfo = Path.Combine(dataRootNfo, product);                    //product name
			if (Directory.Exists(dataRootNfo))
				return dataRootNfo;     
			#endregion
			#region 5)Old method: search the data in the common data path
			// These older layouts use the full namespace, not the shortened product name.
			dataPath = Path.Combine(commonDataPath, nameSpace);
			if (Directory.Exists(dataPath))
				return dataPath;
			#endregion 5
			#region 6)Old method: Check if there is an ini (Product name).ini with a custom data path
			string iniFile = Path.Combine(assemblyBinPath, nameSpace + ".ini");
			dataPath = GetIniFileString(iniFile, "Path", "DataPath", "");
			if (Directory.Exists(dataPath))
				return dataPath;
			#endregion 6
			#region  7)Exception! no data path found
			throw new FileNotFoundException("P.I.E.T. data folder not found: " + dataPath);
			#endregion 7
		}

		private MiscUtils()
		{
		}

		/// <summary>
		/// A value longer than the 1024-character buffer comes back truncated.
		/// </summary>
		public static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
		{
			System.Text.StringBuilder val = new System.Text.StringBuilder(1024);
			SafeNativeMethods.GetPrivateProfileString(category, key, defaultValue, val, 1024, iniFile);
			// The native call ends the value with a null character, where the text ends.
			return val.ToString();
		}
	}
}
