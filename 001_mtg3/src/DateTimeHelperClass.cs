using System;

/// <summary>
/// Stands in for Java's System.currentTimeMillis in the converted readers.
/// </summary>
internal static class DateTimeHelperClass
{
	internal static long CurrentUnixTimeMillis()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}
}
