/*
 * String extension methods: a tokenizer that splits on separator characters but keeps wrapped
 * spans (such as quoted text) whole, plus character counting, appending, removing trailing
 * carriage returns, reversing, character removal, number parsing, an encoding round trip and
 * logging. Every SplitToStringArray overload ends up in SplitToStringList2.
 */
using UnityEngine;
using System.Collections.Generic;

public static class XStringExtension
{
	/// <summary>
	/// Makes one pass, collecting characters into the current token. A wrapper is only recognised
	/// when a token's first character is a begin character; inside it, separators are kept, and it
	/// closes at the next end character. With separator ',' and wrapper '"', the input a,"b,c",d
	/// gives a, "b,c", d, and with removal a, b,c, d.
	/// </summary>
	public static List<string> SplitToStringList2(this string thisString, bool wrapperExists, char[] wrapperBeginArray, char[] wrapperEndArray, bool removeWrapperInSubString, params char[] seperatorArray)
	{
		List<string> stringList = new List<string>();
		List<char> charList = new List<char>();

		List<char> wrapperCharBeginList = wrapperBeginArray.ToList();
		List<char> wrapperCharEndList = wrapperEndArray.ToList();
		
		int characterIndex = 0;
		bool firstCharacterInString = false;
		bool isSeperatorChar;
		bool insideWrapper = false;
		
		// Remembering where the wrapper began lets one character act as both begin and end, as
		// with '"', without the opening character closing the wrapper at once.
		int wrapperBeginIndex = -1;
		
		for(; characterIndex < thisString.Length; ++characterIndex)
		{
			if (firstCharacterInString == false)
			{
				firstCharacterInString = true;
				
				insideWrapper = false;
				if (wrapperExists == true && wrapperCharBeginList.Contains(thisString[characterIndex]) == true)
				{
					insideWrapper = true;
					wrapperBeginIndex = characterIndex;
				}
			}

			isSeperatorChar = false;
			
			if (insideWrapper == false)
			{
				for (int seperatorIndex = 0; seperatorIndex < seperatorArray.Length; ++seperatorIndex)
				{
					if (seperatorArray[seperatorIndex] == thisString[characterIndex])
					{
						isSeperatorChar = true;
						break;
					}
				}
			}
			
			// After the wrapper closes, the rest of the token is plain text again. For example,
			// "x"y,z still splits at the comma after y.
			if (insideWrapper == true && wrapperBeginIndex != characterIndex && wrapperCharEndList.Contains(thisString[characterIndex]) == true)
			{
				insideWrapper = false;
			}
			
			if (isSeperatorChar == false || insideWrapper == true)
			{
				charList.Add(thisString[characterIndex]);
			}

			if (isSeperatorChar == true && insideWrapper == false)
			{
				// Empty tokens are kept: "a,,b" gives a, "", b and ",a" gives "", a. A trailing
				// separator adds no final empty token, because the check below only adds leftover
				// characters.
				stringList.Add(new string(charList.ToArray()));
				charList.Clear();
				
				firstCharacterInString = false;
			}
		}

		if (charList.Count > 0)
		{
			stringList.Add(new string(charList.ToArray()));
		}

		if (wrapperExists == true && removeWrapperInSubString == true)
		{
			for(int stringIndex = 0; stringIndex < stringList.Count; ++stringIndex)
			{
				string stringData = stringList[stringIndex];

				bool changed = false;
				// Strips at most one begin character from the start and one end character from the
				// end of every token, whether or not that token opened a wrapper. With '"', abc"
				// becomes abc.
				if (stringData.Length > 0 && wrapperCharBeginList.Contains(stringData[0]) == true)
				{
					stringData = stringData.Remove(0, 1); // wrapper begin apperance
					changed = true;
				}

				if (stringData.Length > 0 && wrapperCharEndList.Contains(stringData[stringData.Length-1]) == true)
				{
					stringData = stringData.Remove(stringData.Length-1, 1); // wrapper end apperance
					changed = true;
				}

				if (changed == true)
				{
					stringList[stringIndex] = stringData;
				}
			}
		}
		
		return stringList;
	}


	public static List<string> SplitToStringList(this string thisString, bool wrapperExists, char[] wrapperBeginArray, char[] wrapperEndArray, bool removeWrapperInSubString, params char[] seperatorArray)
	{
		return SplitToStringList2(thisString, wrapperExists, wrapperBeginArray, wrapperEndArray, removeWrapperInSubString, seperatorArray);
	}

	public static string[] SplitToStringArray(this string thisString, bool wrapperExists, char wrapperBegin, char wrapperEnd, bool removeWrapperInSubString, params char[] seperatorArray)
	{
		List<char> wrapperCharBeginList = new List<char>();
		List<char> wrapperCharEndList = new List<char>();

		wrapperCharBeginList.Add(wrapperBegin);
		wrapperCharEndList.Add(wrapperEnd);

		List<string> stringList = thisString.SplitToStringList(wrapperExists, wrapperCharBeginList.ToArray(), wrapperCharEndList.ToArray(), removeWrapperInSubString, seperatorArray);

		return stringList.ToArray();
	}

	public static string[] SplitToStringArray(this string thisString, bool wrapperExists, char[] wrapperBeginArray, char[] wrapperEndArray, bool removeWrapperInSubString, params char[] seperatorArray)
	{
		List<string> stringList = thisString.SplitToStringList(wrapperExists, wrapperBeginArray, wrapperEndArray, removeWrapperInSubString, seperatorArray);
		return stringList.ToArray();
	}

	public static string[] SplitToStringArray(this string thisString, char[] wrapperBeginArray, char[] wrapperEndArray, bool removeWrapperInSubString, params char[] seperatorArray)
	{
		List<string> stringList = thisString.SplitToStringList(true, wrapperBeginArray, wrapperEndArray, removeWrapperInSubString, seperatorArray);
		return stringList.ToArray();
	}

	public static string[] SplitToStringArray(this string thisString, params char[] seperatorArray)
	{
		// With wrapperExists false the wrapper characters are never examined, so 'a' in the text
		// splits normally.
		return thisString.SplitToStringArray(false, 'a', 'a', false, seperatorArray);
	}

	public static string[] SplitToStringArray(this string thisString, char wrapper, bool removeWrapperInSubString, params char[] seperatorArray)
	{
		// The same character opens and closes the wrapper, as quotes do.
		return thisString.SplitToStringArray(true, wrapper, wrapper, removeWrapperInSubString, seperatorArray);
	}

	//---
	
	public static int Count(this string thisString, params char[] dataArray)
	{
		int count = 0;
		foreach (var data in dataArray)
		{
			// Each listed character is counted on its own, so a character listed twice in
			// dataArray is counted twice.
			count += thisString.Count(data);
		}
		return count;
	}
	
	public static int Count(this string thisString, char data)
	{
		int count = 0;
		
		for (int i = 0; i < thisString.Length; ++i)
		{
			if(thisString[i] == data)
			{
				count++;
			}
		}
		
		return count;
	}

	public static string Append(this string thisString, string stringToAppend)
	{
		// Strings are immutable: the caller's string is unchanged, and only the returned value
		// holds the appended text.
		thisString += stringToAppend;
		return thisString;
	}

	public static string Append(this string thisString, int value)
	{
		thisString += value.ToString();
		return thisString;
	}

	public static string Append(this string thisString, double value)
	{
		thisString += value.ToString();
		return thisString;
	}
	
	public static string RemoveLastLineFeed(this string thisString)
	{
		// Only trailing '\r' characters are removed. A final '\n' stops the loop, so "a\r\n" comes
		// back unchanged.
		while (thisString.Length > 0)
		{
			if (thisString[thisString.Length - 1] == '\r')
			{
				thisString = thisString.Remove(thisString.Length - 1, 1);
			}
			else
			{
				break;
			}
		}
		
		return thisString;
	}

	public static string Reverse(this string thisString)
	{
		// Null and empty input both give an empty string.
		if (string.IsNullOrEmpty(thisString) == true)
		{
			return string.Empty;
		}
		
		char[] charArray = thisString.ToCharArray();
		System.Array.Reverse(charArray);
		return new string(charArray);
	}

	public static string Remove(this string thisString, char characterToRemove)
	{
		List<char> charList = thisString.ToCharList();
		for (int charListIndex = 0; charListIndex < charList.Count; ++charListIndex)
		{
			if (charList[charListIndex] == characterToRemove)
			{
				charList.RemoveAt(charListIndex);
				// Stepping back keeps the index on the slot the next character has just moved
				// into, so runs such as "xx" are removed completely.
				--charListIndex;
			}
		}

		return new string(charList.ToArray());
	}

	public static string Remove(this string thisString, char[] charactersToRemove)
	{
		List<char> charList = thisString.ToCharList();
		for (int charListIndex = 0; charListIndex < charList.Count; ++charListIndex)
		{
			foreach (var character in charactersToRemove)
			{
				if (charList[charListIndex] == character)
				{
					charList.RemoveAt(charListIndex);
					--charListIndex;
					break;
				}
			}
		}
		
		return new string(charList.ToArray());
	}


	public static List<char> ToCharList(this string thisString)
	{
		return thisString.ToCharArray().ToList();
	}

	public static int ToInt32(this string thisString)
	{
		int result = 0;
		// TryParse sets result to 0 on failure, so unparsable text, or text outside the type's
		// range, gives 0. ToUShort below works the same way, for example "70000" gives 0.
		int.TryParse(thisString, out result);
		return result;
	}

	public static ushort ToUShort(this string thisString)
	{
		ushort result = 0;
		ushort.TryParse(thisString, out result);
		return result;
	}

	public static float ToFloat(this string thisString)
	{
		return System.Convert.ToSingle(thisString);
	}

	public static double ToDouble(this string thisString)
	{
		return System.Convert.ToDouble(thisString);
	}

	public static string AsciiToUnicode(this string thisString)
	{
		// Encoding.Default is the platform's default encoding, not strictly ASCII. The method
		// encodes with it, converts to UTF-16 and decodes again, so any characters it cannot
		// represent are substituted.
		System.Text.Encoding asciiEncoding = System.Text.Encoding.Default;
		System.Text.Encoding unicodeEncoding = System.Text.Encoding.Unicode;
		
		// Convert the string into an array of bytes.
		byte[] asciiBytes = asciiEncoding.GetBytes(thisString);
		
		// Perform the conversion from one encoding to the other.
		byte[] unicodeBytes = System.Text.Encoding.Convert(asciiEncoding, unicodeEncoding, asciiBytes);

		return System.Text.Encoding.Unicode.GetString(unicodeBytes);
	}

	public static void Log(this string thisString)
	{
		Debug.Log(thisString);
	}
}
