internal static class RectangularArrays
{
	/// <summary>
	/// Builds a jagged array in which every row has its own array of size2 zeros.
	/// </summary>
	internal static int[][] ReturnRectangularIntArray(int size1, int size2)
	{
		int[][] newArray = new int[size1][];
		for (int array1 = 0; array1 < size1; array1++)
		{
			newArray[array1] = new int[size2];
		}
		return newArray;
	}
}
