/*
 * Keeps a table of text entries, each with a key, location, default text and translation, in a
 * WordBook data set that is read from and written to XML. One of the two Load overloads must run
 * first, because every member except Dispose uses the data set they create. Load and Save show
 * failures in a message box instead of throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
	public class Dictionaire : IDisposable
	{
		private WordBook wordBook;

		private static string MESSAGE_FailedFileLoad
		{
			get
			{
				return PluginManager.Get("MESSAGE_FailedFileLoad", "Failed to load dictionary file:");
			}
		}

		private static string MESSAGE_FailedFileSave
		{
			get
			{
				return PluginManager.Get("MESSAGE_FailedFileSave", "Failed to write dictionary file:");
			}
		}

		public Dictionaire() { }

		public IEnumerator GetEnumerator()
		{
			return wordBook.Record.GetEnumerator();
		}

		public string Get(string key)
		{
			WordBook.RecordRow recordRow = wordBook.Record.FindBykey(key);
			// Returns null both for an unknown key and for a row whose translation is not a
			// string.
			return recordRow == null ? null : recordRow["translation"] as string;
		}

		public string GetDefaultText(string key)
		{
			WordBook.RecordRow recordRow = wordBook.Record.FindBykey(key);
			return recordRow == null ? null : recordRow["default"] as string;
		}

		public bool Add(string key, string location, string defaultValue)
		{
			// An existing key keeps its translation and only default and location are overwritten,
			// with false telling the caller no row was added. A new key gets an empty translation.
			WordBook.RecordRow recordRow = wordBook.Record.FindBykey(key);

			if (recordRow == null)
			{
				wordBook.Record.AddRecordRow(key, location, defaultValue, "");
				return true;
			}
			else
			{
				recordRow["default"] = defaultValue;
				recordRow["location"] = location;
				return false;
			}
		}

		public void Load(string fileName)
		{
			wordBook = new WordBook();
			wordBook.DataSetName = nameof(WordBook);
			wordBook.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;

			// A missing file leaves a new, empty book rather than an error.
			if (!File.Exists(fileName)) return;

			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// Refusing DTDs and external resolution keeps the read from pulling in outside
				// content.
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(fileName, settings))
				{
					wordBook.ReadXml(reader);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Dictionary.Load: " + MESSAGE_FailedFileLoad + Environment.NewLine + "\t" + fileName + Environment.NewLine + ex.Message);
			}
		}

		public void Load()
		{
			wordBook = new WordBook();
			wordBook.DataSetName = nameof(WordBook);
			wordBook.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
		}

		public void Save(string fileName)
		{
			try
			{
				// The schema is left out of the file, since the WordBook created by Load supplies
				// it when the file is read back.
				wordBook.WriteXml(fileName, XmlWriteMode.IgnoreSchema);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Dictionary.Save: " + MESSAGE_FailedFileSave + Environment.NewLine + "\t" + fileName + Environment.NewLine + ex.Message);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Dispose before any Load finds no book and does nothing.
				if (wordBook != null)
					wordBook.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
