/*
 * Tracks the in-game calendar as a year and a month, and saves or loads the two as integers behind
 * a version number. The caller steps it forward one month at a time with Update. Season and
 * ToString derive a season and a label such as "Spring Mar AD 5" from the current month.
 */
using UnityEngine;

public class DateInfo : IXMemoryStream
{
	// public

	public enum MONTH
	{
		JANUARY,
		FEBRUARY,
		MARCH,
		APRIL,
		MAY,
		JUNE,
		JULY,
		AUGUST,
		SEPTEMBER,
		OCTOBER,
		NOVEMBER,
		DECEMBER,
		MAX,
	};

	public enum SEASON
	{
		Spring,
		Summer,
		Autumn,
		Winter
	};

	public int year;
	public MONTH month;

	// IXMemoryStream

	static int SaveVersion = 1;
	/// <summary>
	/// Write order is version, year, month; ReadFrom must read back in exactly this order.
	/// </summary>
	public void WriteTo(XMemoryStream memoryStream)
	{
		memoryStream.Write( SaveVersion );
		memoryStream.Write( year );
		memoryStream.Write( (int)month );
	}

	public void ReadFrom(XMemoryStream memoryStream)
	{
		int saveVersion = memoryStream.ReadInt();

		year = memoryStream.ReadInt();
		month = (MONTH)memoryStream.ReadInt();
	}

	// public

	public SEASON Season() {
		// March, the first month of spring, counts as 0
		int month = (int)this.month + 10;
		if( month >= 12 ) {
			month -= 12;
		}
		month /= 3;
		return (SEASON)month;
	}
	/// <summary>
	/// Advancing from December (11) gives 12, which rolls back to January and adds one to the year.
	/// </summary>
	public void Update() {
		month = (MONTH)( (int)month + 1 );
		if( (int)month >= (int)MONTH.DECEMBER+1 ) {
			month = MONTH.JANUARY;
			this.year ++;
		}
	}

	public string SeasonString() {
		// The order must match the SEASON enum, because the enum value is used as the index.
		string[] seaons = { "Spring", "Summer", "Autumn", "Winter" , };
		return seaons[(int)Season()];
	}

	public override string ToString() {

		string[] monthString = {

			"Jan",
			"Feb",
			"Mar",
			"Apr",
			"May",
			"Jun",
			"Jul",
			"Aug",
			"Sep",
			"Oct",
			"Nov",
			"Dec"
		};

		// Appending to a null string in C# treats the null as empty, so the first append starts
		// the text.
		string result = null;
		result += SeasonString();
		result += " ";
		result += monthString[(int)month];
		result += " AD ";
		result += year.ToString();
		return result;
	}
}
