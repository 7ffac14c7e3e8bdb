using System;
using System.Drawing;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
	/// <summary>
	/// Commands for device files, device control, uploads, plugins and network browsing. Members
	/// take values from their position, so a new member placed before the end renumbers every
	/// member after it.
	/// </summary>
	public enum Command
	{
		// system
		None,

		// - file actions
		NewDevice,
		OpenDevice,
		SaveDevice,
		CloseDevice,
		DiscardDevice,

		// - control actions
		GetDeviceType,
		GetDeviceTypes,
		GetDeviceProvider,
		GetDeviceProviders,
		GetPluginPerType,
		GetPluginsPerType,
		PopulateDeviceMenu,
		PopulateDeviceTree,
		DeviceNameChanged,
		UploadDevice,
		UploadDeviceNew,
		PopulateDeviceDownloadMenu,
		UploadGroup,
		UploadGroupNew,
		CreateDevice,
		ExportDevice,
		ImportDevice,
		RequestNetwork,
		ExploreNetwork,
		GetDeviceSmallBitmapImage,
		GetDeviceLargeJPEGImage,
	}



	/// <summary>
	/// This class provides some usefull methods to read and/or write data from/to 
	/// an XmlNode and the corresponding AttributeCollection.
	/// <para>&#160;</para>
	/// </summary>
	public sealed class XmlUtils
	{
		/// <summary>
		/// The private constructor keeps instances from being made; every member is static.
		/// </summary>
		private XmlUtils() {}

		/// <summary>
		/// All numbers and dates are written and parsed with the en-US culture, so a file saved on
		/// a machine with a comma decimal separator still reads back on any other machine.
		/// </summary>
		static System.Globalization.CultureInfo		EnUsCI = new System.Globalization.CultureInfo("en-US");
		static System.Globalization.NumberFormatInfo	EnUsNFI = EnUsCI.NumberFormat;

		/// <summary>
		/// Add a bool value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public static void AddXmlAttributeBool(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, bool value)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			// Bools are stored as "1" or "0" rather than "True" or "False".
			attr.Value = value?"1":"0";
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the bool value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static bool GetXmlAttributeBool(XmlAttributeCollection attributes, string name, bool defaultValue)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	string		s = node.Value;
				// Only the exact text "1" reads as true. "true", "True" or " 1" all read as false,
				// not as the default.
				return s=="1";
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// Add a float value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public static void AddXmlAttributeFloat(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, float value)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			// With the en-US format, 2.5f is written as "2.5" and not as "2,5".
			attr.Value = value.ToString(EnUsNFI);
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the float value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static float GetXmlAttributeFloat(XmlAttributeCollection attributes, string name, float defaultValue)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	float		value = defaultValue;
				try{
					value = System.Single.Parse(node.Value, EnUsNFI);
				}catch{}
				return value;
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// Add a short value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public static void AddXmlAttributeShort(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, short value)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			attr.Value = value.ToString(EnUsNFI);
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the short value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static short GetXmlAttributeShort(XmlAttributeCollection attributes, string name, short defaultValue)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	short		value = defaultValue;
				try{
					// A value outside -32768..32767 fails to parse and the default is kept.
					value = System.Int16.Parse(node.Value, EnUsNFI);
				}catch{}
				return value;
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// Add a int value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public static void AddXmlAttributeInt(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, int value)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			attr.Value = value.ToString(EnUsNFI);
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the int value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static int GetXmlAttributeInt(XmlAttributeCollection attributes, string name, int defaultValue)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	int		value = defaultValue;
				try{
					value = System.Int32.Parse(node.Value, EnUsNFI);
				}catch{}
				return value;
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// Add a long value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public static void AddXmlAttributeLong(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, long value)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			attr.Value = value.ToString(EnUsNFI);
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the long value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static long GetXmlAttributeLong(XmlAttributeCollection attributes, string name, long defaultValue)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	long		value = defaultValue;
				try{
					// This looks the attribute up a second time instead of using node.Value. The
					// result is the same.
					value = System.Int64.Parse(attributes.GetNamedItem(name).Value, EnUsNFI);
				}catch{}
				return value;
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// Add a unsigned short value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public static void AddXmlAttributeUShort(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, ushort value)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			attr.Value = value.ToString(EnUsNFI);
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the unsigned short value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static ushort GetXmlAttributeUShort(XmlAttributeCollection attributes, string name, ushort defaultValue)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	ushort		value = defaultValue;
				try{
					// Negative text such as "-1" fails for an unsigned type and the default is
					// kept.
					value = System.UInt16.Parse(node.Value, EnUsNFI);
				}catch{}
				return value;
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// Add a unsigned int value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public static void AddXmlAttributeUInt(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, uint value)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			attr.Value = value.ToString(EnUsNFI);
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the unsigned int value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static uint GetXmlAttributeUInt(XmlAttributeCollection attributes, string name, uint defaultValue)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	uint		value = defaultValue;
				try{
					value = System.UInt32.Parse(node.Value, EnUsNFI);
				}catch{}
				return value;
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// Add a unsigned long value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public static void AddXmlAttributeULong(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, ulong value)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			attr.Value = value.ToString(EnUsNFI);
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the unsigned long value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static ulong GetXmlAttributeULong(XmlAttributeCollection attributes, string name, ulong defaultValue)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	ulong		value = defaultValue;
				try{
					value = System.UInt64.Parse(node.Value, EnUsNFI);
				}catch{}
				return value;
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// Add an ushort array to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="array"></param>
		public static void AddXmlAttributeUShortArray(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, ushort[] array)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");
			if(array == null)
				throw new System.ArgumentNullException("array");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);

			System.Text.StringBuilder	strBuilder = new System.Text.StringBuilder();
			// Each value gets a comma after it, and the trailing comma is trimmed below. For
			// example, {1, 20, 300} is stored as "1,20,300".
			for(int i = 0; i < array.Length; i++)
			{	strBuilder.Append(array[i].ToString(EnUsNFI));
				strBuilder.Append(",");
			}

			string	str = strBuilder.ToString();
			// An empty array gives an empty attribute value.
			attr.Value = str.TrimEnd(new char[]{','});
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the ushort array with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public static ushort[] GetXmlAttributeUShortArray(XmlAttributeCollection attributes, string name)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	string		str = node.Value;

				// Unlike the scalar getters, a bad element here throws and is not replaced by a
				// default. An empty attribute is an empty array.
				string[]	strArr = str.Length == 0 ? new string[0] : str.Split(new char[]{','});
				int			strArrLength = strArr.Length;
				ushort[]	value = new ushort[strArrLength];
				for(int i = 0; i < strArrLength; i++)
					value[i] = System.UInt16.Parse(strArr[i], EnUsNFI);

				return value;
			}
			else
				return new ushort[0];
		}

		/// <summary>
		/// Add an int array to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="array"></param>
		public static void AddXmlAttributeIntArray(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, int[] array)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");
			if(array == null)
				throw new System.ArgumentNullException("array");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);

			System.Text.StringBuilder	strBuilder = new System.Text.StringBuilder();
			for(int i = 0; i < array.Length; i++)
			{	strBuilder.Append(array[i].ToString(EnUsNFI));
				strBuilder.Append(",");
			}

			string	str = strBuilder.ToString();
			// Same format as the ushort array: values joined with commas and no trailing comma.
			attr.Value = str.TrimEnd(new char[]{','});
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the int array with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public static int[] GetXmlAttributeIntArray(XmlAttributeCollection attributes, string name)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	string		str = node.Value;

				// A bad element throws here as well; an empty attribute value is an empty array.
				string[]	strArr = str.Length == 0 ? new string[0] : str.Split(new char[]{','});
				int			strArrLength = strArr.Length;
				int[]		value = new int[strArrLength];
				for(int i = 0; i < strArrLength; i++)
					value[i] = System.Int32.Parse(strArr[i], EnUsNFI);

				return value;
			}
			else
				return new int[0];
		}

		/// <summary>
		/// Add a string value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public static void AddXmlAttributeString(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, string value)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			// A null value gives an attribute with empty text.
			attr.Value = value;
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the string value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static string GetXmlAttributeString(XmlAttributeCollection attributes, string name, string defaultValue)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
				return node.Value;
			else
				return defaultValue;
		}

		/// <summary>
		/// Add a DateTime value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="dateTime"></param>
		public static void AddXmlAttributeDateTime(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, DateTime dateTime)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute		attr = xmlDoc.CreateAttribute(name);
			// The DateTime is written with the en-US date format, so it is not tied to the machine
			// culture.
			attr.Value = dateTime.ToString(EnUsCI);
			attributes.Append(attr);
		}

		/// <summary>
		/// Return the DateTime value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultDateTime"></param>
		/// <returns></returns>
		public static DateTime GetXmlAttributeDateTime(XmlAttributeCollection attributes, string name, DateTime defaultDateTime)
		{
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			string	str = GetXmlAttributeString(attributes, name, "");
			// An empty or missing attribute both give the default.
			if(str.Length != 0)
			{	DateTime	dateTime = defaultDateTime;
				try{
					// It must parse with the same en-US format used on write, or day and month may
					// swap.
					dateTime = System.DateTime.Parse(str, EnUsCI);
				}catch{}
				return dateTime;
			}
			else
				return defaultDateTime;
		}

		/// <summary>
		/// Return the System.Drawing.Color value with name "name" from the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="defaultColor"></param>
		/// <returns></returns>
		public static Color GetXmlAttributeColor(XmlAttributeCollection attributes, string name, Color defaultColor)
		{
			if(attributes == null)
				throw new ArgumentNullException("attributes");

			XmlNode		node = attributes.GetNamedItem(name);
			if(node != null)
			{	int		a, r, g, b;
				try{
					string	value = node.Value;
					// The color is read as eight hex digits in AARRGGBB order. For example,
					// "FF0080C0" gives A=255, R=0, G=128, B=192. Text shorter than eight
					// characters throws in Substring and falls back to the default.
					a  = System.Int32.Parse(value.Substring(0,2), System.Globalization.NumberStyles.HexNumber, EnUsNFI);
					r  = System.Int32.Parse(value.Substring(2,2), System.Globalization.NumberStyles.HexNumber, EnUsNFI);
					g = System.Int32.Parse(value.Substring(4,2), System.Globalization.NumberStyles.HexNumber, EnUsNFI);
					b = System.Int32.Parse(value.Substring(6,2), System.Globalization.NumberStyles.HexNumber, EnUsNFI);
				}catch{
					return defaultColor;
				}
				// Every component is two hex digits, so it stays within 0..255 and FromArgb cannot
				// reject it.
				return System.Drawing.Color.FromArgb(a,r,g,b);
			}
			else
				return defaultColor;
		}

		/// <summary>
		/// Add a System.Drawing.Color value to the XmlAttributeCollection attributes.
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="attributes"></param>
		/// <param name="name"></param>
		/// <param name="color"></param>
		public static void AddXmlAttributeColor(XmlDocument xmlDoc, XmlAttributeCollection attributes, string name, System.Drawing.Color color)
		{
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(attributes == null)
				throw new System.ArgumentNullException("attributes");

			System.Xml.XmlAttribute	attr = xmlDoc.CreateAttribute(name);
			// Each byte is padded to two digits so the fixed-position reader above can split it.
			// For example, R=5 is written as "05", not "5".
			string	s = color.A.ToString("X", EnUsNFI).PadLeft(2,'0') + color.R.ToString("X", EnUsNFI).PadLeft(2,'0') + color.G.ToString("X", EnUsNFI).PadLeft(2,'0') + color.B.ToString("X", EnUsNFI).PadLeft(2,'0');
			attr.Value = s;
			attributes.Append(attr);
		}

		/// <summary>
		/// Save the string array "list" to the xml stream, denoting it with name "listName".
		/// </summary>
		/// <param name="targetNode"></param>
		/// <param name="xmlDoc"></param>
		/// <param name="listName"></param>
		/// <param name="list"></param>
		public static void SaveStringList(XmlNode targetNode, XmlDocument xmlDoc, string listName, string[] list)
		{
			if(targetNode == null)
				throw new System.ArgumentNullException("targetNode");
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(list == null)
				throw new System.ArgumentNullException("list");

			// The list becomes a child element named listName holding one "Line" element per
			// string, kept in array order.
			XmlNode	parentNode = xmlDoc.CreateElement("", listName, "");

			foreach(string str in list)
			{	XmlNode	lineNode = xmlDoc.CreateElement("", "Line", "");
				// A null entry is stored as an empty Line and reads back as "".
				lineNode.InnerText = str;
				parentNode.AppendChild(lineNode);
			}

			targetNode.AppendChild(parentNode);
		}

		/// <summary>
		/// Load the string array with name "listName" from the xml stream.
		/// </summary>
		/// <param name="sourceNode"></param>
		/// <param name="listName"></param>
		/// <returns></returns>
		public static string[] LoadStringList(XmlNode sourceNode, string listName)
		{
			if(sourceNode == null)
				throw new System.ArgumentNullException("sourceNode");

			// SelectSingleNode treats listName as an XPath, so it must be a plain element name.
			// Only the first matching child is read.
			XmlNode		parentNode = sourceNode.SelectSingleNode(listName);
			if(parentNode != null)
			{	XmlNodeList	linesNode = parentNode.SelectNodes("Line");
				if(linesNode != null)
				{	int			i = 0;
					string[]	lines = new string[linesNode.Count];
					foreach(XmlNode lineNode in linesNode)
						lines[i++] = lineNode.InnerText;

					return lines;
				}
			}
			// A missing list gives an empty array, never null.
			return new string[0];
		}

		/// <summary>
		/// Save the System.Drawing.Font "font" to the xml stream, denoting it with name "fontName".
		/// </summary>
		/// <param name="targetNode"></param>
		/// <param name="xmlDoc"></param>
		/// <param name="fontName"></param>
		/// <param name="font"></param>
		public static void SaveFont(XmlNode targetNode, XmlDocument xmlDoc, string fontName, System.Drawing.Font font)
		{
			if(targetNode == null)
				throw new System.ArgumentNullException("targetNode");
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(font == null)
				throw new System.ArgumentNullException("font");

			// The font is stored as family, size and style attributes on an element named
			// fontName.
			XmlNode					fontNode = xmlDoc.CreateElement("", fontName, "");
			XmlAttributeCollection	attributes = fontNode.Attributes;
			AddXmlAttributeString(xmlDoc, attributes, "family", font.FontFamily.Name);
			AddXmlAttributeFloat(xmlDoc, attributes, "size", font.Size);
			// FontStyle flags are stored as a number, so combined styles such as bold plus italic
			// survive the round trip.
			AddXmlAttributeUShort(xmlDoc, attributes, "style", (ushort)font.Style);
			targetNode.AppendChild(fontNode);
		}

		/// <summary>
		/// Load the System.Drawing.Font with name "fontName" from the xml stream.
		/// </summary>
		/// <param name="sourceNode"></param>
		/// <param name="fontName"></param>
		/// <param name="defaultFont"></param>
		/// <returns></returns>
		public static System.Drawing.Font LoadFont(XmlNode sourceNode, string fontName, System.Drawing.Font defaultFont)
		{
			if(sourceNode == null)
				throw new System.ArgumentNullException("sourceNode");
			if(defaultFont == null)
				throw new System.ArgumentNullException("defaultFont");

			XmlNode					fontNode = sourceNode.SelectSingleNode(fontName);
			if(fontNode != null)
			{	XmlAttributeCollection	attributes = fontNode.Attributes;
				string	family = GetXmlAttributeString(attributes, "family", defaultFont.FontFamily.Name);
				float	size = GetXmlAttributeFloat(attributes, "size", defaultFont.Size);
				// Each missing attribute falls back to the matching property of defaultFont.
				FontStyle	style = (FontStyle)GetXmlAttributeUShort(attributes, "style", (ushort)defaultFont.Style);
				// Callers receive a new Font here but get the defaultFont instance itself when the
				// node is missing.
				return new Font(family, size, style);
			}
			else
				return defaultFont;
		}

		/// <summary>
		/// Save the System.Drawing.Pen "pen" to the xml stream, denoting it with name "penName".
		/// </summary>
		/// <param name="targetNode"></param>
		/// <param name="xmlDoc"></param>
		/// <param name="penName"></param>
		/// <param name="pen"></param>
		public static void SavePen(XmlNode targetNode, XmlDocument xmlDoc, string penName, System.Drawing.Pen pen)
		{
			if(targetNode == null)
				throw new System.ArgumentNullException("targetNode");
			if(xmlDoc == null)
				throw new System.ArgumentNullException("xmlDoc");
			if(pen == null)
				throw new System.ArgumentNullException("pen");

			System.Xml.XmlNode		penNode = xmlDoc.CreateElement("", penName, "");
			System.Xml.XmlAttributeCollection	attributes = penNode.Attributes;
			// The pen keeps only its color and width. Dash style, caps and other settings are not
			// stored.
			AddXmlAttributeColor(xmlDoc, attributes, "color", pen.Color);
			AddXmlAttributeFloat(xmlDoc, attributes, "width", pen.Width);
			targetNode.AppendChild(penNode);
		}

		/// <summary>
		/// Load the System.Drawing.Pen with name "penName" from the xml stream.
		/// </summary>
		/// <param name="sourceNode"></param>
		/// <param name="penName"></param>
		/// <param name="defaultPen"></param>
		/// <returns></returns>
		public static Pen LoadPen(XmlNode sourceNode, string penName, System.Drawing.Pen defaultPen)
		{
			if(sourceNode == null)
				throw new System.ArgumentNullException("sourceNode");
			if(defaultPen == null)
				throw new System.ArgumentNullException("defaultPen");

			XmlNode					penNode = sourceNode.SelectSingleNode(penName);
			if(penNode != null)
			{	XmlAttributeCollection	attributes = penNode.Attributes;
				System.Drawing.Color	color = GetXmlAttributeColor(attributes, "color", defaultPen.Color);
				float					width = GetXmlAttributeFloat(attributes, "width", defaultPen.Width);
				// A new Pen is created here, while a missing node returns the defaultPen instance
				// itself.
				return new System.Drawing.Pen(color, width);
			}
			else
				return defaultPen;
		}
	}
}
