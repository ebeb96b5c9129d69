using System.Globalization;

/// <summary>
/// Formats scores for display with the thousands grouped, e.g. 1234567 gives "1,234,567".
/// </summary>
public static class ValueFormatter
{
	public static string formatScore(int score)
	{
		return score.ToString("N0", CultureInfo.InvariantCulture);
	}
}
