using System.Text.RegularExpressions;

/// <summary>
/// Stands in for Java's String.split(regex) in the converted readers.
/// </summary>
internal static class StringHelperClass
{
	internal static string[] Split(string source, string regexDelimiter, bool trimTrailingEmptyStrings)
	{
		string[] parts = Regex.Split(source, regexDelimiter);
		int n = parts.Length;
		if (trimTrailingEmptyStrings)
			while (n > 0 && parts[n - 1].Length == 0)
				n--;
		return n == parts.Length ? parts : parts[..n];
	}
}
