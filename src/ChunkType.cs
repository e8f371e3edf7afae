/// <summary>
/// Four integers for a chunk's left and right exterior and interior.
/// </summary>
[System.Serializable]
public class ChunkType
{
	public int leftExterior;
	public int rightExterior;
	public int leftInterior;
	public int rightInterior;
}
