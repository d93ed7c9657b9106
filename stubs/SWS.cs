// Stand-in for Simple Waypoint System's spline mover: no members; src/ only removes it from a passer-by.
namespace SWS
{
	public class splineMove : UnityEngine.MonoBehaviour
	{
	}
}
