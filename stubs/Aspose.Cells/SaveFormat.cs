// Stand-in for the paid Aspose.Cells library: its save formats, the country codes that
// AsposeConverter names, and a licence that is never granted.
using System;
using System.IO;

namespace Aspose.Cells
{
	public enum SaveFormat
	{
		Auto,
		Xlsx,
		CSV,
		Ods,
		Pdf,
	}

	public enum CountryCode
	{
		Default,
		USA,
		Canada,
		LatinAmerica,
		Russia,
		Egypt,
		Greece,
		Netherlands,
		Belgium,
		France,
		Spain,
		Hungary,
		Italy,
		Switzerland,
		Austria,
		UnitedKingdom,
		Denmark,
		Sweden,
		Norway,
		Poland,
		Germany,
		Mexico,
		Brazil,
		Australia,
		NewZealand,
		Thailand,
		Japan,
		SouthKorea,
		VietNam,
		China,
		Turkey,
		India,
		Algeria,
		Morocco,
		Libya,
		Portugal,
		Iceland,
		Finland,
		CzechRepublic,
		Taiwan,
		Lebanon,
		Jordan,
		Syria,
		Iraq,
		Kuwait,
		SaudiArabia,
		UnitedArabEmirates,
		Israel,
		Qatar,
		Iran,
	}

	/// <summary>
	/// The stand-in has no licence to grant: every licence is refused.
	/// </summary>
	public class License
	{
		public void SetLicense(Stream stream)
		{
			throw new InvalidOperationException("The Aspose.Cells stand-in accepts no licence.");
		}
	}
}
