internal static class RectangularArrays
{
	/// <summary>
	/// Builds a jagged array in which every row has its own array of size2 zeros.
	/// </summary>
	internal static int[][] ReturnRectangularIntArray(int size1, int size2)
	{
		int[][] newArray = new int[size1][];
		for (int row = 0; row < size1; row++)
		{
			newArray[row] = new int[size2];
		}
		return newArray;
	}
}
