// Stands in for VehicleControl, the vehicle physics asset's driving component; only turned on and off.
using UnityEngine;

public class VehicleControl : MonoBehaviour {
}
