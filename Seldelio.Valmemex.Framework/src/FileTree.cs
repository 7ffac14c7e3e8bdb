/*
 * Plain data holders for a file tree: FileTreeElement carries a name, description and current
 * path, and FileTreeFileElement adds a file path, size and last write time. They have only get/set
 * properties and no other behavior.
 */
using System;
using WeifenLuo.WinFormsUI.Docking;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
	#region Tree Elements

	//##########################################################################################################################
	//                                               tree elements
	//##########################################################################################################################

	public class FileTreeElement
	{
		private string name;
		private string description;
		private string currentPath;

		public string Name{ get{return name;} set {name = value;} }
		public string Description{ get{return description;} set {description = value;} }
		public string CurrentPath{ get{return currentPath;} set {currentPath = value;} }

		public FileTreeElement()
		{
		}

		/// <summary>
		/// currentPath stays null until CurrentPath is assigned.
		/// </summary>
		public FileTreeElement(string name, string description)
		{
			this.name = name;
			this.description = description;
		}
	}

public class FileTreeFileElement : FileTreeElement
	{
		private string filePath;
		private long fileSize;
		private DateTime lastWriteTime;


		public string FilePath{ get{return filePath;} set {filePath = value;} }
		public long FileSize{ get{return fileSize;} set {fileSize = value;} }
		public DateTime LastWriteTime{ get{return lastWriteTime;} set {lastWriteTime = value;} }


		public FileTreeFileElement()
		{
			// Only this constructor sets lastWriteTime to the current local time.
			lastWriteTime = DateTime.Now;
		}

		/// <summary>
		/// Implicitly runs the base parameterless constructor, so lastWriteTime keeps DateTime's
		/// default value and currentPath stays null.
		/// </summary>
		public FileTreeFileElement(string name, string description)
		{
			Name = name;
			Description = description;
		}
	}

	#endregion
}
