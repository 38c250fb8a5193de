namespace FendaVia.Em2s.Reporting.TimeSeries {
    using System;
    using Aspose.Cells;

	/// <summary>
	/// This class represents a <see cref="IWorksheet"/>
	/// implemented with Aspose.
	/// </summary>
	public class AsposeWorksheet : IWorksheet {
		private readonly Worksheet sheet;

		/// <summary>
		/// Instantiates a <see cref="AsposeWorksheet"/> given the Aspose <see cref="Worksheet"/> instance
		/// </summary>
		/// <param name="inputSheet">The <see cref="Worksheet"/> instance</param>
		public AsposeWorksheet(Worksheet inputSheet) {
			this.sheet = inputSheet;
		}

		/// <summary>
		/// Get the maximum column that contains data in the sheet
		/// </summary>
		public int MaxDataColumn {
			get {
                // Returns 0 when the sheet or its cells are missing, which cannot be told apart
                // from data in column 0 only.
                if (sheet != null && sheet.Cells != null) return sheet.Cells.MaxDataColumn;
                else return 0;
			}
		}

	

		public void SetValue(int row, int colum, object value) {

			var cell = sheet.Cells[row, colum];
			// A new style is created per cell. A shared style would change every cell that uses
			// it.
			var cellFactory = new CellsFactory();
            var flag = new StyleFlag() { All = true };

            //The Style object have to be here, if is outside the Style is the same for all cells.
            var style = cellFactory.CreateStyle();


			// Type of Cell
			if(value is DateTime) {	
				// Style
				cell.PutValue((DateTime)value);
                // 22 and 2 are Aspose built-in number format indexes, used for date-time and for
                // numbers respectively.
                style.Number = 22;
            } else if (value is double) {
                // Style
                cell.PutValue((double)value);
                style.Number = 2;
            } else {
                //Default Value
                cell.PutValue(value);
            }

            // Set Style for this cell
            cell.SetStyle(style, flag);

		}
	}
}
