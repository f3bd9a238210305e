// Stand-in for the SWS (Simple Waypoint System) library: the path and the mover that the game hands a
// path to. Nothing moves along paths here.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
    }
}
