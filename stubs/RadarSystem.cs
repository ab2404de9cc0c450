// Stand-in for the bus's minimap radar, a renderer that is not rebuilt: the scripts only switch it on and off.
using UnityEngine;

public class RadarSystem : MonoBehaviour {
}
