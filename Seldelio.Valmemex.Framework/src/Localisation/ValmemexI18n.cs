/*
 * Looks up localized strings by id and language from a database file. OpenDatabase has to succeed
 * first: it checks that the file exists, builds the connection through CreateMDBConnection, opens
 * it, and reads the column names of GUISTR to fill the language list. The four DbGet*Str methods
 * return null while no connection is open. Otherwise they pass a fixed table name to DBGetStr,
 * which reads the row with that id and takes the column named by MdbLanguageIsoName, falling back
 * to the EN column. CloseDatabase closes the connection and clears the open flag.
 */
using System;
using System.IO;

// get database related stuff
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Seldelio.Valmemex.Framework.Localisation
{
	internal class ValmemexI18n
	{        
        private string mdbFilePath;
        private string mdbConnectionStr;
        /// <summary>
        /// True only after mdbCon.Open succeeds in OpenDatabase, and until CloseDatabase runs or
        /// CreateMDBConnection replaces the connection; the DbGet*Str methods check this flag
        /// before any query.
        /// </summary>
        private bool mdbIsOpen;
        private OleDbConnection mdbCon;    
        /// <summary>
        /// Holds the name of the column that is read. It defaults to EN, which is also the column
        /// DBGetStr falls back to.
        /// </summary>
        private string mdbLanguageIsoName = "EN";  
        private int languageCount = 0;
        /// <summary>
        /// Stays null until OpenDatabase has read GUISTR.
        /// </summary>
        private string[] availableLanguages;

        public ValmemexI18n()
		{
		}

        public string MdbFilePath {
            get {
                return mdbFilePath;
            }
        }

        public string MdbLanguageIsoName {
            set {
                // Upper-casing means "de" and "DE" are stored alike. A null value throws from
                // ToUpper.
                mdbLanguageIsoName = value.ToUpper();
            }
            get {
                return mdbLanguageIsoName;
            }
        }

        public int LanguageCount {
            get {
                return languageCount;
            }
        }

        public string[] AvailableLanguages {
            get {
                return availableLanguages;
            }
        }

        private void CreateMDBConnection(string mdbfilepath) {
            // The old connection is disposed before it is replaced, so a second OpenDatabase call
            // does not leave it open, and opens the new one.
            if (mdbCon != null)
                mdbCon.Dispose();
            // Clearing the flag makes the check that follows in OpenDatabase open the new
            // connection.
            mdbIsOpen = false;

            // generate the connectionstring
            mdbFilePath = mdbfilepath;
            mdbConnectionStr = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + mdbfilepath + ";";
				
            // now finally try to create the connection
            mdbCon = new OleDbConnection(mdbConnectionStr);
        }

        /// <summary>
        /// Returns true only when the file exists, the connection opens and GUISTR is read. A
        /// missing file or an OleDbException shows a message box and returns false.
        /// </summary>
        public bool OpenDatabase(string datapath)
        {
            string tablename;

            if (!File.Exists(datapath + "\\PIETFW.MDB")) {
                System.Windows.Forms.MessageBox.Show(datapath + "\\PIETFW.MDB: File not found. The application will use the default language(English).");
                mdbIsOpen = false;
                return false;
            }

            // recreate connection
            CreateMDBConnection(datapath + "\\PIETFW.MDB");

            // check connection
            if (mdbCon != null) {
                // open connection if not open
                if (!mdbIsOpen) {
                    try {
                        mdbCon.Open();
                        mdbIsOpen = true;
                    }catch(OleDbException e) {
                        System.Windows.Forms.MessageBox.Show(e.Message);
                        return false;
                    }
                }

                tablename = "GUISTR";

                try
                {
                    OleDbCommand myCommand = mdbCon.CreateCommand();
                    System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                    strBuilder.AppendFormat("select * from {0}", tablename);
                    myCommand.CommandText = strBuilder.ToString();

                    DataTable myDataTable = new DataTable(tablename);

                    OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(myCommand);
                    myDataAdapter.Fill(myDataTable);

                    // For a table with two leading columns followed by EN and DE, languageCount is
                    // 2 and availableLanguages is {"en", "de"}.
                    languageCount = myDataTable.Columns.Count - 2; // skip the first two columns
                    availableLanguages = new string[languageCount];

                    string lang;
                    for (int i = 2; i < myDataTable.Columns.Count; i++) {
                        lang = myDataTable.Columns[i].ColumnName;
                        availableLanguages[i - 2] = lang.ToLower();
                    }

                    return true;
                } catch (OleDbException e) {
                    System.Windows.Forms.MessageBox.Show(e.Message);
                    return false;
                }
            } else
                return false;
        }

        public bool CloseDatabase()
        {
            // close connection if valid
            if (mdbIsOpen) {
                mdbCon.Close();
                mdbIsOpen = false;
            }
            // The flag is false on both paths, so the result is always false.
            return mdbIsOpen;
        }

        public string DbGetGuiStr(int id) {
            if (mdbIsOpen)
                return DBGetStr("GUISTR", id);
            else
                return null;
        }

        public string DbGetErrorStr(int id) {
            if (mdbIsOpen)
                return DBGetStr("ERRORSTR", id);
            else
                return null;
        }

        public string DbGetMessageStr(int id) {
            if (mdbIsOpen)
                return DBGetStr("MSGSTR", id);
            else
                return null;
        }

        public string DbGetConstStr(int id) {
            if (mdbIsOpen)
                return DBGetStr("CONSTSTR", id);
            else
                return null;
        }

        /// <summary>
        /// The method is public but does not check mdbIsOpen. Callers other than the four getters
        /// must open the database first, or mdbCon may be null.
        /// </summary>
        public string DBGetStr(string tabname, int id)
        {
            string ret = "";
            // only plain table names may be put into the query
            if (tabname == null || !System.Text.RegularExpressions.Regex.IsMatch(tabname, "^[A-Za-z0-9_]+$"))
                return ret;
            OleDbCommand myCommand = mdbCon.CreateCommand();
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            // For tabname "MSGSTR" and id 42, the query is "select * from MSGSTR where id = 42".
            // The id is an int, so only the table name needs the pattern check above.
            strBuilder.AppendFormat("select * from {0} where id = {1}", tabname, id);
            myCommand.CommandText = strBuilder.ToString();
            OleDbDataReader myDataReader;
            try{
                myDataReader = myCommand.ExecuteReader();
            }catch(System.Data.OleDb.OleDbException e){
                System.Diagnostics.Debug.WriteLine(e.Message);
                myCommand.Dispose();
                return ret;
            }

            // Only the first row with a matching id is used.
            if (myDataReader.Read())
            {
                // A language that has no column (e.g. a saved language this database lacks) reads
                // like an empty cell. A DBNull cell gives "", which then falls back to English.
                try {
                    ret = myDataReader[mdbLanguageIsoName].ToString();
                } catch (IndexOutOfRangeException) {
                    ret = "";
                }
                if (ret.Length < 1) {
                    ret = myDataReader["EN"].ToString();
                }
            }
            else {
                // An unknown id gives an empty string, not null.
                ret = "";
                System.Diagnostics.Debug.WriteLine(ret);
            }
            myDataReader.Close();
            myCommand.Dispose();
            return ret;
        }
    }
}
