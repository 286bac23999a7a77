using System.Text.RegularExpressions;

public class RegexUtilities
{
	/// <summary>
	/// One "@" between a name and a dotted domain, with no spaces.
	/// </summary>
	public static bool IsValidEmail(string strIn)
	{
		if (string.IsNullOrEmpty(strIn))
			return false;
		return Regex.IsMatch(strIn, @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
	}
}
