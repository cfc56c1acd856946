using UnityEngine;

/// <summary>
/// Single-method contract for objects that can rebuild themselves.
/// </summary>
public interface tmIRebuildable
{ 
	void Rebuild(); 
}
