/*
 * Holds translation records in a DataSet with one typed table. The table defines four string
 * columns and makes "key" the primary key, which Rows.Find needs. GetRowType and NewRowFromBuilder
 * make NewRow create RecordRow objects, so the casts in FindBykey and AddRecordRow succeed.
 */
using System;
using System.Collections;
using System.Data;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// The typed DataSet of a <see cref="Dictionaire"/>: one table "Record" of key, location,
    /// default text and translation, keyed by key.
    /// </summary>
    public class WordBook : DataSet
    {
        private RecordDataTable tableRecord;

        public WordBook()
        {
            // The table is created and added here, so Record is never null.
            tableRecord = new RecordDataTable();
            Tables.Add(tableRecord);
        }

        public RecordDataTable Record
        {
            get { return tableRecord; }
        }

        public class RecordDataTable : DataTable, IEnumerable
        {
            public RecordDataTable() : base("Record")
            {
                DataColumn key = Columns.Add("key", typeof(string));
                Columns.Add("location", typeof(string));
                Columns.Add("default", typeof(string));
                Columns.Add("translation", typeof(string));
                // Because "key" is the primary key, adding a second row with the same key throws
                // ConstraintException, and a null key is rejected.
                PrimaryKey = new DataColumn[] { key };
            }

            /// <summary>
            /// Enumerates Rows, so foreach over the table yields the rows, all of them RecordRow
            /// instances.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public RecordRow FindBykey(string key)
            {
                // Rows.Find returns null when no row has this key, and the cast passes that null
                // through.
                return (RecordRow)Rows.Find(key);
            }

            public RecordRow AddRecordRow(string key, string location, string defaultValue, string translation)
            {
                RecordRow row = (RecordRow)NewRow();
                // The values must be in column order: key, location, default, translation.
                row.ItemArray = new object[] { key, location, defaultValue, translation };
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType()
            {
                return typeof(RecordRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new RecordRow(builder);
            }
        }

        public class RecordRow : DataRow
        {
            internal RecordRow(DataRowBuilder builder) : base(builder)
            {
            }
        }
    }
}
