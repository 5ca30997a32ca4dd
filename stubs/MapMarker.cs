// Stands in for MapMarker, the minimap asset's marker: shown on the map while active.
using UnityEngine;

public class MapMarker : MonoBehaviour {
	public bool isActive = true;
}
