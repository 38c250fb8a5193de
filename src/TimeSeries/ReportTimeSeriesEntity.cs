namespace FendaVia.Em2s.Reporting.TimeSeries {
	/// <summary>	
	/// This class represents an entity in which a <see cref="ReportTimeSeries"/> belongs
	/// </summary>
	public class ReportTimeSeriesEntity {
		private readonly string mnemonic;
		private readonly string name;
		private readonly string path;
		private readonly string type;

		/// <summary>
		///  Instantiates a <see cref="ReportTimeSeriesEntity"/> given a mnemonic, a name, a path and a type
		/// </summary>
		/// <param name="mnemonic"></param>
		/// <param name="name"></param>
		/// <param name="path"></param>
		/// <param name="type"></param>
		public ReportTimeSeriesEntity(string mnemonic, string name, string path, string type) {
			// The mnemonic may be empty or whitespace, but name, path and type must hold text.
			ValidationHelper.IsNotNull<string>(mnemonic, "mnemonic");
			ValidationHelper.IsNotNullOrWhiteSpace(name, "name");
			ValidationHelper.IsNotNullOrWhiteSpace(path, "path");
			ValidationHelper.IsNotNullOrWhiteSpace(type, "type");

			this.mnemonic = mnemonic;
			this.name = name;
			this.path = path;
			this.type = type;
		}

		/// <summary>
		/// Gets the mnemonic
		/// </summary>
		public string Mnemonic {
			get {
				return this.mnemonic;
			}
		}

		/// <summary>
		/// Gets the name
		/// </summary>
		public string Name {
			get {
				return this.name;
			}
		}

		/// <summary>
		/// Gets the path
		/// </summary>
		public string Path {
			get {
				return this.path;
			}
		}

		/// <summary>
		/// Gets the type
		/// </summary>
		public string Type {
			get {
				return this.type;
			}
		}
	}
}
