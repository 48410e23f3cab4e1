using System;
using System.Linq;
using System.Text.RegularExpressions;
 
public class CSVReader
{
	/// <summary>
	/// The grid is indexed [column, row], and rows shorter than the widest one leave null cells at
	/// their ends.
	/// </summary>
	static public string[,] SplitCsvGrid(string csvText)
	{
		// Only '\n' splits rows; a trailing '\r' is kept in the line but the pattern never
		// captures it into a field.
		string[] lines = csvText.Split("\n"[0]);
		
		// finds the max width of row
		int width = 0;
		for (int i = 0; i < lines.Length; i++)
		{
			string[] row = SplitCsvLine(lines[i]);
			width = Math.Max(width, row.Length);
		}
		
		// creates new 2D string grid to output to
		string[,] outputGrid = new string[width, lines.Length];
		for (int y = 0; y < lines.Length; y++)
		{
			string[] row = SplitCsvLine(lines[y]);
			for (int x = 0; x < row.Length; x++) 
			{
				outputGrid[x, y] = row[x];
				
				// This line was to replace "" with " in my output. 
				// Include or edit it as you wish.
				outputGrid[x, y] = outputGrid[x, y].Replace("\"\"", "\"");
			}
		}

		return outputGrid;
	}
	public static string[] SplitCsvLine(string line)
	{
		// The pattern matches an empty field by lookahead before a separator, a quoted field that
		// may hold doubled quotes, or a plain run up to a comma or line break.
		return (from System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line,
			@"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")*)""|(?<x>[^,\r\n]+)),?)",
			System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
		        select m.Groups[1].Value).ToArray();
	}
}
