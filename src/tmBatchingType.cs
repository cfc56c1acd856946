/// <summary>
/// Batching modes with explicit values 0, 1, 4 and 8.
/// </summary>
public enum tmBatchingType
{ 
	None        = 0x00, 
	Dynamic     = 0x01, 
	Static      = 0x04,
	Skinning    = 0x08
}
