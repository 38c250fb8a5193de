namespace FendaVia.Em2s
{
	/// <summary>
	/// A media type such as text/csv; two instances with the same parts are equal.
	/// </summary>
	public sealed record MimeType(string PrimaryType, string SubType);

	/// <summary>
	/// The media types of the report formats.
	/// </summary>
	public static class MimeTypes
	{
		public static readonly MimeType Csv = new MimeType("text", "csv");
		public static readonly MimeType Pdf = new MimeType("application", "pdf");
		public static readonly MimeType Excel2007 = new MimeType("application", "vnd.openxmlformats-officedocument.spreadsheetml.sheet");
		public static readonly MimeType LibreOffice = new MimeType("application", "vnd.oasis.opendocument.spreadsheet");
	}
}
