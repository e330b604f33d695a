using System;
using System.Linq;  // this is to support Last() for v4 framework use

namespace GalroFen.Web
{
	/// <summary>
	/// A simple integer sequence compression algorithm that works best if the sequence
	/// contains many adjacent numbers.
	/// 
	/// The compressed string contains a seed number (decimal) followed by a HEADER_SEPARATOR (;) 
	/// The remaining chars are compressed adjacent integers that directly follow the seed number
	/// and are as follows:
	/// 
	/// The remainder of the compressed string consists of chars from the map "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz"
	/// which represent the increment in value for each additional integer in the result stream
	/// relative to the previous number.  A single increment char - value 0 to 61 extends by a single 
	/// value increment from the prior number.  A single EXTEND_CHAR '+' represent +62 extension.  
	/// MULTIPLE_EXTEND_CHAR '&' followed by an increment char represents an increment of 
	/// (increment_char * 62) with a value of '&z' equating to 61*62
	/// </summary>
	public class Compression
	{
		private const char HEADER_SEPARATOR = ';';
		private const char EXTEND_CHAR = '+';
		private const char MULTIPLE_EXTEND_CHAR = '&';
        private const string VALUE_CHARS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        private const int EXTEND_BY = 62;

		/// <summary>
		/// Compress the 'val' string which is expected to contain an comma 
		/// separated sequence of numeric values
		/// </summary>
		/// <param name="val">comma delimited sequence of numeric values</param>
		/// <returns>compressed comma delimited values string</returns>
		public static string Compress(string val)
		{
			// Entries that do not parse as Int32 are skipped, before and after the seed. An empty
			// input, or one with no parsable entry, returns an empty string.
			string[] featureCodes = val.Split(new char[] { ',' });

			string res = "";

			int prevCodeVal = 0;
			bool seedRetrieved = false;

			for (int idx = 0; idx < featureCodes.Length; idx++)
			{
				if (!seedRetrieved)
				{
					if (Int32.TryParse(featureCodes[idx], out prevCodeVal))
					{
						res = string.Format("{0}{1}", prevCodeVal, HEADER_SEPARATOR);
						seedRetrieved = true;
					}
				}
				else
				{
					int curCodeVal;
					if (Int32.TryParse(featureCodes[idx], out curCodeVal))
					{
						// The sequence must be strictly ascending. Descending or repeated values
						// throw, so every delta is at least 1.
						if (prevCodeVal > curCodeVal)
						{
							throw new Exception(string.Format("The input sequence is not in ascending numerical order, element {0}, num={1}", idx, prevCodeVal));
						}
						else if (prevCodeVal == curCodeVal)
						{
							throw new Exception(string.Format("The input sequence should not contain a duplicate, element {0}, num={1}", idx, prevCodeVal));
						}
						
						int delta = curCodeVal - prevCodeVal;

						// Worked examples. A delta of 100 is at most 186, so it becomes '+' and
						// then 38, giving "+c". A delta of 500 becomes "&8" (8*62=496) and then
						// '4'. So "5,6,8,100" compresses to "5;12+U".
						while (delta >= VALUE_CHARS.Length)
						{
							// Deltas above 186 (3*62) use the two-char '&' form, capped at
							// 61*62=3782 per pair. Smaller deltas use up to three '+' chars.
							if (delta > VALUE_CHARS.Length * 3)
							{
								int extendQty = delta / EXTEND_BY;
								if (extendQty > VALUE_CHARS.Length - 1)
								{
									extendQty = VALUE_CHARS.Length - 1;
								}

								// represent as extend followed by remainder
								res += MULTIPLE_EXTEND_CHAR;
								res += VALUE_CHARS[extendQty];

								delta -= extendQty * EXTEND_BY;
							}
							else
							{
								// represent as + char
								res += EXTEND_CHAR;
								delta -= EXTEND_BY;
							}
						}

						// The loop leaves 0..61 here. A final value char always ends each element,
						// even '0' after an exact multiple of 62.
						res += VALUE_CHARS[delta];
						prevCodeVal = curCodeVal;
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Decompress the provided string to its comma-separated string form
		/// </summary>
		/// <param name="compressedCodes">a compressed string to be decompressed</param>
		/// <returns>decompressed comma-separated string</returns>
		/// <exception cref="Exception">a number of possible exceptions can be raised when invalid input is provided</exception>
		public static string DeCompress(string compressedCodes)
		{
			string res = "";

			// An empty input returns an empty string rather than throwing.
			if (compressedCodes.Length == 0)
			{
				return res;
			}

			string valSeed = "";
			int dataOffsetStart = 0;
			bool foundHeaderSeparator = false;

			for (int idx = 0; idx < compressedCodes.Length; idx++)
			{
				if (compressedCodes[idx] == HEADER_SEPARATOR)
				{
					dataOffsetStart = idx + 1;
					foundHeaderSeparator = true;
					break;
				}
				valSeed += compressedCodes[idx];
			}

			if (!foundHeaderSeparator)
			{
				throw new Exception("No HEADER_SEPARATOR found");
			}

			int seedVal;
			if (!Int32.TryParse(valSeed, out seedVal))
			{
				throw new Exception(string.Format("Invalid seed integer '{0}'", valSeed));
			}

			// Add the seed feature to the result
			res += string.Format("{0},", seedVal);

			// start at 1st compressed char
			for (int idx = dataOffsetStart; idx < compressedCodes.Length; idx++)
			{
				// '+' and '&' pairs only add to the running value. Only a plain value char emits a
				// number.
				if (compressedCodes[idx] == EXTEND_CHAR)
				{
					seedVal += EXTEND_BY;
				}
				else if (compressedCodes[idx] == MULTIPLE_EXTEND_CHAR)
				{
					// "&amp;" is accepted as '&' for input that arrives XML-escaped. It is only
					// treated that way when at least one char follows "amp;".
					if (idx + 4 < compressedCodes.Length && compressedCodes.Substring(idx + 1, 4) == "amp;")
					{
						idx += 4;
					}
					if (idx + 1 >= compressedCodes.Length)
					{
						throw new Exception("Missing (extends quantity) in MULTIPLE_EXTEND_CHAR pair as end of string");
					}

					// lookup 'extends quantity' as the next char
					int charLookup = VALUE_CHARS.IndexOf(compressedCodes[++idx]);
					seedVal += charLookup * EXTEND_BY;

				}
				else
				{
					// This is a char that contains the next relative/incremental value to decompress
					int charLookup = VALUE_CHARS.IndexOf(compressedCodes[idx]);
					seedVal += charLookup;
					res += string.Format("{0},", seedVal);
				}
			}

			// The seed is always appended, so res is never empty here and Last() cannot throw.
			if (res.Last() == ',')
			{
				res = res.Substring(0, res.Length - 1);
			}
			return res;
		}
	}
}
