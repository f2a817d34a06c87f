// Plain stand-in for a Sage 100 business object (part of stubs/ProvideX): walks or finds the
// records of its data file; its lines follow the header record it stands on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ProvideX
{
    public class BusinessObject
    {
        private readonly Table table;
        private readonly Table lines;
        private readonly Func<string[]> header;
        private readonly Dictionary<string, string> keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private List<string[]> records;
        private int position;

        internal BusinessObject(Table table, Table lines)
            : this(table, lines, null)
        {
        }

        /// <summary>header, for the lines of a header object: the header record they belong to.</summary>
        private BusinessObject(Table table, Table lines, Func<string[]> header)
        {
            this.table = table;
            this.lines = lines;
            this.header = header;
            records = table.Rows;
        }

        public string sLastErrorMsg { get; private set; } = string.Empty;

        public int nEOF
        {
            get { return position >= records.Count ? 1 : 0; }
        }

        public object oLines
        {
            get { return new BusinessObject(lines, new Table(), () => Current); }
        }

        private string[] Current
        {
            get { return position < records.Count ? records[position] : null; }
        }

        public int nSetKeyValue(string column, string value)
        {
            keys[column] = value;
            return 1;
        }

        /// <summary>Moves to the first record that holds every key value set; 0 when none does.</summary>
        public int nSetKey()
        {
            Select();
            position = records.FindIndex(row => keys.All(k => table.Cell(row, k.Key) == k.Value));
            if (position < 0)
            {
                position = records.Count;
                sLastErrorMsg = "The record is not on file.";
                return 0;
            }
            return 1;
        }

        public int nFind()
        {
            return nSetKey();
        }

        public int nGetRecord(ref object key, ref object value)
        {
            return nEOF == 0 ? 1 : 0;
        }

        public int oDetail_Object(ref object column, ref object value)
        {
            return nEOF == 0 ? 1 : 0;
        }

        public int nSelectBatch(string batch)
        {
            return 1;
        }

        /// <summary>Lines start from the records of their header as it stands now.</summary>
        public int nMoveFirst()
        {
            Select();
            position = 0;
            return nEOF == 0 ? 1 : 0;
        }

        public int nMoveNext()
        {
            position = Math.Min(position + 1, records.Count);
            return nEOF == 0 ? 1 : 0;
        }

        /// <summary>Text for a column ending in $, a number for the others; "" or 0 past the last record.</summary>
        public int nGetValue(string column, ref object value)
        {
            string cell = table.Cell(Current, column);
            if (column.EndsWith("$"))
            {
                value = cell;
            }
            else
            {
                decimal number;
                decimal.TryParse(cell, NumberStyles.Number, CultureInfo.InvariantCulture, out number);
                value = number;
            }
            return Current == null ? 0 : 1;
        }

        private void Select()
        {
            if (header != null)
            {
                string[] owner = header();
                string key = owner == null ? null : owner[0];
                records = table.Rows.Where(row => row.Length > 0 && row[0] == key).ToList();
            }
        }
    }
}
