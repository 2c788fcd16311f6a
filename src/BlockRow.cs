using System.Collections.Generic;

[System.Serializable]
public class BlockRow
{
	// One block a column, index = column.
	public List<Block> blocks = new List<Block>();
	public int rowIndex;
}
