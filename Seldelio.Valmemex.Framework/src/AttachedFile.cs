using System;
using System.Xml;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Summary description for AttachedFile.
	/// </summary>
	public class AttachedFile : Item
	{

	#region Property Declarations

		#region Variables

		// cultures
		private static CultureInfo EnUsCI = new CultureInfo("en-US");
		/// <summary>
		/// Number format for turning Id into the file name, so the name does not depend on the
		/// user's culture.
		/// </summary>
		private static NumberFormatInfo EnUsNFI = EnUsCI.NumberFormat; 

		private Group group = null; // 1-1, parent group object
		public int groupId; // parent id
		private long fileSize;
		private string filePath = "";
		private DateTime lastWriteTime = DateTime.Now;


		#endregion

		#region References

		public Project ParentProject
		{
			get { return ParentSet.Project; }
		}

		public Group Group
		{
			get { return group; }
			// Keeps groupId in step with the group object. A null group stores groupId 0.
			set 
			{ 
				group = value;
				if (group != null)
				{
					this.groupId = group.Id;
				}
				else
				{
					this.groupId = 0;
				}
			}
		}

		public int GroupId
		{
			get { return this.groupId; }
		}

		#endregion
		
		#region Properties

		public long FileSize
		{
			set { this.fileSize = value; }
			get { return this.fileSize; }
		}

		public DateTime LastWriteTime
		{
			set { this.lastWriteTime = value; }
			get { return this.lastWriteTime; }
		}

		public string FilePath
		{
			set { this.filePath = value; }
			get { return this.filePath; }
		}

		// Project folder path
		public string ProjectPath
		{
			get 
			{
				if (ParentProject != null)
					return ParentProject.Location;
				else
					return "";
			} 
		}

		// returns the relative file path 
		public string RelativePath
		{
			get 
			{
				// The stored file is named after the item Id, not FilePath. For example, Id 42
				// gives "42".
				return this.Id.ToString(EnUsNFI);
			}
		}

		// returns the absolute file path 
		public string AbsolutePath
		{
			get 
			{
				if (ParentProject != null)
				{
					// Gives <Location>\Files\<Id>, e.g. "C:\Proj" and Id 42 give
					// "C:\Proj\Files\42".
					string fPath = Path.Combine(ParentProject.Location, "Files");
					return Path.Combine(fPath, this.RelativePath);
				}
				else
					return this.RelativePath;
			} 
		}

		#endregion

		#endregion

		#region Business Methods

		/// <summary>
		/// AttachedFile Constructor
		/// </summary>
		public AttachedFile() : base()
		{
		}

		#endregion

		#region Persistence
		
		/// <summary>
		/// for persistence, called when saving the item
		/// </summary>
		/// <param name="targetNode">node that does not yet exist! (Create it from this)</param>
		/// <param name="xmlDoc"></param>
		public override void Save(XmlNode targetNode, XmlDocument xmlDoc)
		{
			// check for argument exceptions
			if (targetNode == null)
				throw new ArgumentNullException("targetNode");

			// call super
			base.Save (targetNode, xmlDoc);

			// write own properties
			XmlAttributeCollection attCol = targetNode.Attributes;
			XmlUtils.AddXmlAttributeInt(xmlDoc, attCol, "groupID", this.groupId);
			XmlUtils.AddXmlAttributeString(xmlDoc, attCol, "filePath", this.filePath);
			XmlUtils.AddXmlAttributeLong(xmlDoc, attCol, "fileSize", this.fileSize);
			// The "s" pattern yyyy-MM-ddTHH:mm:ss drops milliseconds and time zone. Load reads it
			// back by character position.
			XmlUtils.AddXmlAttributeString(xmlDoc, attCol, "lastWriteTimeS", lastWriteTime.ToString("s"));
		}
		
		/// <summary>
		/// For persitence, called when loading the item
		/// </summary>
		/// <param name="sourceNode"></param>
		public override void Load(XmlNode sourceNode)
		{	// check for argument exceptions
			if (sourceNode == null)
				throw new ArgumentNullException("sourceNode");

			// call super
			base.Load (sourceNode);			
			
			// set defaults
			lastWriteTime = DateTime.Now;
			
			// get properties
			XmlAttributeCollection attCol = sourceNode.Attributes;
			// Each attribute falls back to the field's current value. Only groupId is restored
			// here. The group object is left as it was.
			groupId = XmlUtils.GetXmlAttributeInt (attCol, "groupID", this.groupId);
			filePath = XmlUtils.GetXmlAttributeString (attCol, "filePath", this.filePath);
			fileSize = XmlUtils.GetXmlAttributeLong (attCol, "fileSize", this.fileSize);
			// "lastWriteTime" is read first, and "lastWriteTimeS" overrides it when present.
			lastWriteTime = XmlUtils.GetXmlAttributeDateTime (attCol, "lastWriteTime", this.lastWriteTime);
			string lastWriteTimeS = XmlUtils.GetXmlAttributeString (attCol, "lastWriteTimeS", "");
			if (lastWriteTimeS != "")
			{	
				// Fixed positions of the "s" pattern, with the separators skipped. A shorter
				// string throws IndexOutOfRangeException, and non-digits throw FormatException.
				char[] chr = lastWriteTimeS.ToCharArray();
				int year = int.Parse(""+chr[0]+chr[1]+chr[2]+chr[3]);
				int month = int.Parse(""+chr[5]+chr[6]);
				int day = int.Parse(""+chr[8]+chr[9]);
				int hour = int.Parse(""+chr[11]+chr[12]);
				int min = int.Parse(""+chr[14]+chr[15]);
				int sec = int.Parse(""+chr[17]+chr[18]);
				lastWriteTime = new DateTime(year,month,day,hour,min,sec);
			}
		}

		#endregion
	}
}
