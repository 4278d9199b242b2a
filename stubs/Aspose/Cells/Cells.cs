// Stand-in for Aspose.Cells.Cells (not served here): a sheet's cells by zero-based row and column.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Aspose.Cells
{
    public class Cells
    {
        private readonly Dictionary<Tuple<int, int>, Cell> cells = new Dictionary<Tuple<int, int>, Cell>();

        public int MaxDataRow { get; private set; } = -1;

        public int MaxDataColumn { get; private set; } = -1;

        // A null for a cell that holds nothing.
        public Cell this[int row, int column]
        {
            get
            {
                Cell cell;
                return cells.TryGetValue(Tuple.Create(row, column), out cell) ? cell : null;
            }
        }

        // reference: an A1-style address such as "B3".
        internal void Add(string reference, string value)
        {
            Match m = Regex.Match(reference, "^([A-Z]+)([0-9]+)$");
            int column = 0;
            foreach (char c in m.Groups[1].Value) column = column * 26 + (c - 'A' + 1);
            int row = int.Parse(m.Groups[2].Value) - 1;
            column--;
            cells[Tuple.Create(row, column)] = new Cell(value);
            if (string.IsNullOrEmpty(value)) return;
            MaxDataRow = Math.Max(MaxDataRow, row);
            MaxDataColumn = Math.Max(MaxDataColumn, column);
        }
    }
}
